/*
 * Room lobby for the current line, plus the HeadLine labels and LevelPreview, which shows a map's
 * name, info and minimap. While the lobby is enabled, it polls the room list every five seconds,
 * filters and sorts the result by the chosen quick-game modes, and updates the preview for the
 * selected room. Quick join walks the list from the first entry and joins the first unlocked,
 * non-full room whose equipment limit the player meets; it moves on each time a join fails.
 * FightManager, WindowMgr and UserManager subscriptions are added in OnEnable and removed in
 * OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;
using System.Globalization;

public class HeadLine : MonoBehaviour
{
    public UILabel line;
    public UILabel rooms;
}

public class LevelPreview : MonoBehaviour
{
    public UILabel levelName;
	public UILabel levelInfo;
    public UITexture minimap;

    /// <summary>
    /// -1 means no map is shown. Resetting it on disable makes the next SetMapId reload the map.
    /// </summary>
    private int mapid = -1;

    public void SetMapId(int id)
    {
        // Skips the lookup and the icon reload when the same map id is set again, for example on
        // repeated list refreshes for an unchanged selection.
        if (mapid != id)
        {
            mapid = id;
			Map map = CsGameRuleMgr.instance.getMap(mapid);
			
			if(levelInfo != null)
				levelInfo.text = map.info;
			
			levelName.text = map.name;
			
            StartCoroutine(RenderIcon());
        }
    }

    public IEnumerator RenderIcon()
    {
        string path = CsGameRuleMgr.instance.GetIconPath(mapid); ;
        AssetLoader assetLoader = WindowMgr.current.loader;
        // Waits for the icon through the current window's loader, then shows the minimap with it.
        yield return assetLoader.Load(path, true);
        Texture2D texture = AssetLoader.getResource<Texture2D>(path);

        NGUITools.SetActive(minimap.gameObject, true);
        minimap.mainTexture = texture;
    }

    public void OnDisable()
    {
        mapid = -1;
        levelName.text = string.Empty;
		
        minimap.mainTexture = null;
        NGUITools.SetActive(minimap.gameObject, false);
		// levelInfo is optional, so the early return comes only after the required fields are
		// cleared.
		if(levelInfo == null)return;
		levelInfo.text = string.Empty;
    }
}


public class LobbyWindow : Window
{
    /// <summary>
    /// Id of the quick-game entry used as the default filter.
    /// </summary>
    public const int Quick_Room = 2;

    public HeadLine mHeadLine;
    public LevelPreview mLevelPreview;
    public LobbyListMgr list;
    public GameObject filterObj;
    public UILabel filterMode;

    public GameObject createRoomBtn;
    public GameObject joinRoomBtn;
    public GameObject quickJoin;
    public GameObject observeBun;

    /// <summary>
    /// Index in list.dataArray of the room quick join last tried. It is -1 before the first
    /// attempt.
    /// </summary>
    private int curTryingIndex;

    /// <summary>
    /// Static, so the chosen filter outlives this window instance. It goes back to the default
    /// whenever a window other than TableWindow becomes current.
    /// </summary>
    public static QuickGame sQuickMode;

    /// <summary>
    /// Generation counter for the CheckRoomList polling loop. Bumping it ends any loop started
    /// earlier.
    /// </summary>
    private int checkIndex;

    public override void Awake()
    {
        base.Awake();

        list.onItemSelected += onItemSelected;
        UIEventListener.Get(filterObj).onClick += OnFilterMode;
        UIEventListener.Get(createRoomBtn).onClick += onCreateRoom;
        UIEventListener.Get(joinRoomBtn).onClick += onJoinRoom;
        UIEventListener.Get(quickJoin).onClick += onQuickJoin;
        UIEventListener.Get(observeBun).onClick += onObserve;
    }

    

    public void OnEnable()
    {
        FightManager.onRoomlistChanged += onRoomList;
        FightManager.onJoinSuccess += onJoinRoom;
        FightManager.onJoinFailed += tryJoinNextRoom;
        FightManager.WaitInfoChanged += OnWaitInfoChanged;
        WindowMgr.onWindowChanged += OnWindowChanged;
        UserManager.QuickModeChanged += OnQuickModeChanged;

        // Falls back to the default quick game only when no mode has been set yet.
        if(sQuickMode == null)
        {
            sQuickMode = GameData.instance.GetQuickGame(Quick_Room);
        }

        filterMode.text = sQuickMode.name;

        // Game line ids 514, 513 and 1 get named headings, and ids below 1 get another text entry.
        // Any other id is shown as its number, for example 7 shows "7".
        if (FightManager.currentLine == 514)
        {
            mHeadLine.line.text = TextPool.GetConcept(143);
        }
        else if(FightManager.currentLine == 513)
        {
            mHeadLine.line.text = TextPool.GetConcept(124);
        }
        else if (FightManager.currentLine < 1)
        {
            mHeadLine.line.text = TextPool.Get(189);
        }
        else if (FightManager.currentLine == 1)
        {
            mHeadLine.line.text = TextPool.GetConcept(95);
        }else{
            mHeadLine.line.text = FightManager.currentLine.ToString(CultureInfo.InvariantCulture);
        }
    }

    private void tryJoinNextRoom()
    {
        // Runs only during a quick join, because it is also the handler for every failed join.
        if (!FightManager.quickJoining)
        {
            return;
        }
        // With no room list yet there is nothing to try, so the quick join ends and the dimmer is
        // removed.
        if (list.dataArray == null)
        {
            UIDimmer.instance.Hide();
            FightManager.quickJoining = false;
            return;
        }
        
        // Moves past the room that just failed. Starting from -1, the first pass begins at index
        // 0.
        curTryingIndex++;
        for (int i = curTryingIndex; i < list.dataArray.size; ++i)
        {
            RoomItemData data = list.dataArray.buffer[i];
            // A room qualifies only if it is unlocked, not full and its required equipment is
            // owned. For example, 3 of 4 members passes but 4 of 4 does not.
            if (!data.locked && data.memberCount < data.playerLimit)
            {
                int equiplimitid = data.status.roominfo.equiplimitid;
                if (EquipManager.HasEquip(equiplimitid))
                {
                    // Remembers the index so that a failure resumes from the next room.
                    curTryingIndex = i;
                    FightManager.JoinRoom(data.roomid, false);
                    return;
                }
            }
        }

        // Reached when no later room qualifies: notice 121 is shown and quick join ends.
        Callboard.Show(121);
        FightManager.quickJoining = false;
        UIDimmer.instance.Hide();
    }
    

    private void OnWaitInfoChanged(bool show)
    {
        if (show)
        {
            ScWaitWatchInfo m = FightManager.WaitInfo;
            OBWait.Queue(m.roomid, m.waitnum, m.position, m.priornum);
        }
        else
        {
            // not waiting any more
            if (ModalMgr.Hide("OBWait"))
            {
                Callboard.Show(516); // your watch is canceled
            }
        }
    }
    

    private void OnWindowChanged(Window window)
    {
        if (!window.name.Equals("TableWindow"))
        {
           sQuickMode = GameData.instance.GetQuickGame(Quick_Room);
        }
    }

    private void onQuickJoin(GameObject sender)
    {
        // Ignores repeated taps while a quick join is already running.
        if (FightManager.quickJoining)
        {
            return;
        }

        FightManager.quickJoining = true;
        UIDimmer.instance.Show(true, true);
        curTryingIndex = -1;
        tryJoinNextRoom();
    }

    private void onObserve(GameObject sender)
    {
        if (list.selectedItem == null)
        {
            Callboard.Show(121);
            return;
        }

        FightManager.ClearWatch();

        RoomItemData data = list.selectedItem.data;
        // A locked room goes through the Input modal before watching. An unlocked room sends
        // CsWatchRoom with an empty string.
        if (data.locked)
        {
            InputModal modal = ModalMgr.Load("Input") as InputModal;
            modal.SetWatchRoom(data.roomid);
        }
        else
        {
            GsServer.Instance.Send(new CsWatchRoom(data.roomid, string.Empty));
        }
    }

    /// <summary>
    /// This overload handles join success. It ends a running quick join and removes the dimmer.
    /// </summary>
    private void onJoinRoom()
    {
        if (FightManager.quickJoining)
        {
            UIDimmer.instance.Hide();
            FightManager.quickJoining = false;
        }
    }

    public override System.Collections.IEnumerator Render()
    {
        if (!IsPrepared())
        {
            yield break;
        }
         
        IsRendering=true;

        // IsRendering stays true until onRoomList handles the next list.
        StartCoroutine(CheckRoomList());
    }

    private System.Collections.IEnumerator CheckRoomList()
    {
        // Each call claims a new generation, and the loop requests the current line's list every 5
        // seconds until checkIndex changes. For example, after OnQuickModeChanged starts a second
        // loop, the first one exits when it next wakes.
        int tmpIndex = ++checkIndex;
        while (tmpIndex == checkIndex)
        {
            FightManager.RequestRoomList(FightManager.currentLine);
            yield return new WaitForSeconds(5f);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FightManager.onRoomlistChanged -= onRoomList;
        FightManager.onJoinSuccess -= onJoinRoom;
        // An unfinished quick join is dropped when the window goes away, so the dimmer does not
        // stay up.
        if (FightManager.quickJoining)
        {
            FightManager.quickJoining = false;
            UIDimmer.instance.Hide();
        }
        FightManager.onJoinFailed -= tryJoinNextRoom;
        FightManager.WaitInfoChanged -= OnWaitInfoChanged;
        WindowMgr.onWindowChanged -= OnWindowChanged;
        UserManager.QuickModeChanged -= OnQuickModeChanged;
    }

    public void onItemSelected(BaseListItem<RoomItemData> item)
    {
		// Previews the map of the tapped room's level rule. Nothing changes if no rule is found.
		GameRule rule = CsGameRuleMgr.instance.getRule(item.data.levelid);
		if(rule!=null)
		{
			mLevelPreview.SetMapId(rule.mapId);
		}
    }

    private void onRoomList(List<RoomItemData> data)
    {
        // Lists that arrive before the window is prepared are dropped.
        if (!IsPrepared())
            return;
        mHeadLine.rooms.text = data.Count.ToString(CultureInfo.InvariantCulture);


        List<RoomItemData> filteredDatas;
        // A missing or empty mode list turns filtering off. Otherwise only rooms whose game mode
        // is in the list are kept.
        if (sQuickMode != null && sQuickMode.mode.Count > 0)
        {
            filteredDatas = new List<RoomItemData>();
            foreach (RoomItemData roomData in data)
            {
                if (sQuickMode.mode.IndexOf(roomData.status.roominfo.gamemode) != -1)
                {
                    filteredDatas.Add(roomData);
                }
            }
        }
        else
        {
            filteredDatas = data;
        }

        // 重新排序
        filteredDatas.Sort();

        list.StopCoroutines();
        list.SetDataSouce(filteredDatas);
        list.StartCoroutine(list.RenderTask());

        // Finds the selected room by id in the unfiltered list and previews its map, even when the
        // filter removed that room.
        if (list.selectedData != null)
        {
            foreach (var d in data)
            {
                if (list.selectedData.roomid == d.roomid)
                {
                    mLevelPreview.SetMapId(d.map);
                }
            }
        }
        IsRendering=false;
    }
    
    private void OnFilterMode(GameObject go)
    {
        // The choice made in the QuickMode dialog comes back through OnQuickModeChanged.
        QuickModeDlg.IncludingRank = false;
        DialogMgr.Load("QuickMode");
    }

    private void OnQuickModeChanged()
    {
        sQuickMode = UserManager.QuickMode;
        filterMode.text = sQuickMode.name;
        // Starts a new polling loop, which ends the previous one through checkIndex.
        StartCoroutine(CheckRoomList());
    }

    private void onCreateRoom(GameObject sender)
    {
        // Reads CurrentRoom.lineid, not FightManager.currentLine. 513 creates an endless room, 514
        // enters a league room, and any other line opens the ModeCreate dialog.
        if(CurrentRoom.lineid == 513)
        {
            FightManager.CreateEndlessRoom();
        }
        else if (CurrentRoom.lineid == 514)
        {
            FightManager.EnterLeagueRoom();
        }
        else
        {
            DialogMgr.Load("ModeCreate");
        }
    }

    private void onJoinRoom(GameObject sender)
    {
        if (list.selectedItem == null)
        {
            Callboard.Show(121);
            return;
        }

        RoomItemData roomData = list.selectedItem.data;
        int equiplimitid = roomData.status.roominfo.equiplimitid;
        // Without the room's required equipment, the ConfirmJoin dialog is opened with the room id
        // instead of joining directly.
        if (EquipManager.HasEquip(equiplimitid))
        {
            FightManager.JoinRoom(roomData.roomid, true);
        }
        else
        {
            ConfirmJoin dialog = DialogMgr.Load("ConfirmJoin") as ConfirmJoin;
            dialog.roomid = roomData.roomid;
        }
    }
}
