/*
 * Dialog that creates a room as PvP or PvE. The first button press stores the mode and requests a
 * room, and later presses are ignored until the next enable resets mode to 0. When the room is
 * created, PvP just closes the dialog. PvE first calls ChangeToPVE, which switches the room to
 * game mode 12 with its next map, player limit 4 and equip limit 0, then sends ChangeRoom. On
 * room-info changes in PvE the switch is repeated if the mode is still not 12, and the dialog
 * closes.
 */
using com.syvanex.data;
using UnityEngine;

public class ModeCreateDlg : Dialog
{
    private const int PvPMode = 1;
    private const int PvEMode = 2;
    private const int PvEGameMode = 12;

    public GameObject close;
    public GameObject pvpObj;
    public GameObject pveObj;

    private int mode;

    public override void Awake()
    {
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(pvpObj).onClick += OnPvP;
        UIEventListener.Get(pveObj).onClick += OnPvE;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        mode = 0;
        FightManager.onRoomCreated += OnRoomCreated;
        FightManager.onRoomInfoChanged += OnRoomInfoChanged;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FightManager.onRoomCreated -= OnRoomCreated;
        FightManager.onRoomInfoChanged -= OnRoomInfoChanged;
    }

    private void OnRoomCreated()
    {
        // If the room info is not there yet, ChangeToPVE returns false and the dialog stays open,
        // so a later room-info change can finish the switch.
        if (mode == PvEMode && !ChangeToPVE())
        {
            return;
        }

        DialogMgr.Hide(this, false);
    }
    
    private void OnRoomInfoChanged()
    {
        if (mode == PvEMode)
        {
            if (CurrentRoom.instance.gamemode != PvEGameMode)
            {
                ChangeToPVE();
            }
            
            DialogMgr.Hide(this, false);
        }
    }

    private void CreateRoom(int m)
    {
        // Any stored mode above 0 blocks another CreateRoom call, which keeps repeated clicks from
        // sending duplicate requests.
        if (mode > 0)
        {
            return;
        }

        mode = m;
        FightManager.CreateRoom(CurrentRoom.lineid);
    }

    private bool ChangeToPVE()
    {
        var roomInfo = CurrentRoom.instance.roomInfo;
        if (roomInfo != null)
        {
            var mapId = CsGameRuleMgr.instance.GetNextMapId(CurrentRoom.instance.mapid, PvEGameMode);
            // A result of -1 means no map was found; the room is left unchanged, yet true is still
            // returned, so the caller closes the dialog.
            if (mapId != -1)
            {
                roomInfo.mapid = mapId;
                roomInfo.gamemode = PvEGameMode;
                roomInfo.equiplimitid = 0;
                roomInfo.playerlimits = 4;
                FightManager.ChangeRoom();
            }
            return true;
        }
        
        return false;
    }

    private void OnClose(GameObject go)
    {
        DialogMgr.Hide(this, false);
    }

    private void OnPvP(GameObject go)
    {
        CreateRoom(PvPMode);
    }

    private void OnPvE(GameObject go)
    {
        CreateRoom(PvEMode);
    }
}
