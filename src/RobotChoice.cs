/*
 * A single team slot in the robot room shows an add button, the player's card or a robot's card.
 * roleid is the slot's occupant, with -1 meaning empty, and Exists reads it. Clicks open the
 * AddBot dialog, whose level choice creates a random robot through OfflineData for this slot's
 * side. Clicking a robot card removes the robot instead, and the hero's card ignores clicks.
 * Disabling clears the slot.
 */
using System;
using System.Collections;
using UnityEngine;
using com.syvanex.data;

public class RobotChoice : MonoBehaviour
{
    public UIImageButton addRobot;
    public GameObject cardPanel;
    public PlayerCard playerCard;
    public RobotCard robotCard;
    public MedalStatics medalGroup;
    /// <summary>
    /// Its integer value is the slot's side, given to OfflineData and converted to a camp when
    /// robot prototypes are picked.
    /// </summary>
    public RobotChoice.TeamFlag flag;

    [HideInInspector]
    public int roleid = -1;


    public void AddPlayer(int id)
    {
        NGUITools.SetActive(addRobot.gameObject, false);
        NGUITools.SetActive(cardPanel, true);
        NGUITools.SetActive(playerCard.gameObject, true);
        NGUITools.SetActive(robotCard.gameObject, false);

        this.roleid = id;

        // The name and stats come from UserManager's profile rather than from id; id only decides
        // the hero tint and becomes roleid.
        playerCard.playerName.color = client.DataPool.IsHero(roleid) ? Colors.Hero : Color.white;
        com.syvanex.user.Property user = UserManager.userInfo.pro;
        playerCard.monthCard.SetActive(user != null && user.monthcard > 0);

        if (user != null)
        {
            medalGroup.SetCount(UserManager.GetMetalCount(user.medals));
            playerCard.playerName.text = user.name;
            playerCard.level.text = string.Format("LV.{0}", user.rank);
            playerCard.vipLevel.SetLevel(user.vipstatus);
            LoadHeadRank(playerCard.head, user.iconid, playerCard.rank, user.rank);
        }else
        {
            // Without a profile, head icon 1 and rank 1 are loaded as defaults.
            LoadHeadRank(playerCard.head, 1, playerCard.rank, 1);
        }
    }

    public void Clear()
    {
        this.roleid = -1;
        NGUITools.SetActive(addRobot.gameObject, true);
        NGUITools.SetActive(playerCard.gameObject, false);
        NGUITools.SetActive(robotCard.gameObject, false); 
  
        NGUITools.SetActive(cardPanel, false);
        playerCard.head.mainTexture = null;
        playerCard.rank.mainTexture = null;
        robotCard.head.mainTexture = null;
        robotCard.rank.mainTexture = null;
    }

    public void AddRobot(int id, RobotDesc desc)
    {
        NGUITools.SetActive(addRobot.gameObject, false);
        NGUITools.SetActive(cardPanel, true);
        NGUITools.SetActive(playerCard.gameObject, false);
        NGUITools.SetActive(robotCard.gameObject, true);

        this.roleid = id;
        robotCard.robotName.text = desc.name;
        robotCard.level.text = string.Format("LV.{0}", desc.rank);
        
        LoadHeadRank(robotCard.head, desc.head, robotCard.rank, desc.rank);
    }

    /// <summary>
    /// Returns true only if the slot had an occupant, which is then removed from OfflineData and
    /// cleared from view. An empty slot returns false.
    /// </summary>
    private bool RemoveRobot()
    {
        if(Exists)
        {
            OfflineData.RemoveRobot(this.roleid);
            Clear();
            return true;
        }
        return false;
    }

    public void Awake()
    {
        NGUITools.SetActive(addRobot.gameObject, true);
        NGUITools.SetActive(cardPanel, true);
        UIEventListener.Get(addRobot.gameObject).onClick += OnAddRobot;
        UIEventListener.Get(cardPanel).onClick += OnCardPanel;
    }

    public void OnEnable()
    {
        NGUITools.SetActive(addRobot.gameObject, true);
        NGUITools.SetActive(cardPanel, false);
    }

    public void OnDisable()
    {
        Clear();
    }

    private void OnAddRobot(GameObject sender)
    {
        if(!RobotLevelData.IsCustomID)
        {
            return;
        }

        AddRobotDialog dlg = (AddRobotDialog)DialogMgr.Load("AddBot");
        // The dialog drops its callback after each use or disable, so every opening subscribes
        // again.
        dlg.SelectAction += RobotSelected;
        
    }

    private void OnCardPanel(GameObject sender)
    {
        if(!RobotLevelData.IsCustomID)
        {
            return;
        }

        // The order matters. The hero's own card is left alone, an existing robot is removed by
        // the click, and only an empty slot opens the dialog.
        if(Exists && client.DataPool.IsHero(roleid))
        {
            return;
        }
        if(RemoveRobot())
        {
            return;
        }
        AddRobotDialog dlg = (AddRobotDialog)DialogMgr.Load("AddBot");
        dlg.SelectAction += RobotSelected;
    }

    private void OnAddRobotLoaded(Dialog dlg)
    {
        AddRobotDialog addRobotDlg = dlg as AddRobotDialog;
        if (addRobotDlg != null)
        {
            addRobotDlg.SelectAction += RobotSelected;
        }
    }

    /// <summary>
    /// Level -1 counts as no choice. Any current occupant is removed from OfflineData first, so the
    /// replaced robot does not stay registered. Then a random prototype for the level and this
    /// slot's camp is added on this slot's side.
    /// </summary>
    private void RobotSelected(int level)
    {
        if(level == -1)
        {
            return;
        }
        if(roleid != -1)
        {
            OfflineData.RemoveRobot(roleid);
        }
        RobotDesc robot = RobotConfigs.Instance.RandomPrototype(level, client.Converter.Side2Camp((int)flag));
        RobotData data = OfflineData.AddRobot(robot.id, Side);
        roleid = data.roleid;
        AddRobot(data.roleid, robot);
    }



    public bool Exists
    {
        get
        {
            return roleid == -1? false : true;
        }
    }

    public int Side
    {
        get
        {
            return (int)this.flag;
        }
    }

    /// <summary>
    /// Starts two independent coroutines, so the head and rank images may appear in either order.
    /// </summary>
    private void LoadHeadRank(UITexture head , int headid , UITexture rank, int rankid)
    {
        string path = CsUserLogoMgr.instance.GetIconPath(headid);
        StartCoroutine(RenderTextture(head, path));
        path = CsRankMgr.instance.getRankIconPath(rankid);
        StartCoroutine(RenderTextture(rank, path));
    }

    private IEnumerator RenderTextture(UITexture host , string path)
    {
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        // The texture is assigned and shown only after the load finishes, so the image stays
        // hidden until then.
        host.mainTexture = AssetLoader.getResource<Texture2D>(path);
        NGUITools.SetActive(host.gameObject, true);
    }

    /// <summary>
    /// The values 1, 2 and 4 are the integer sides that Side returns and OfflineData.UserSide is
    /// compared with.
    /// </summary>
    public enum TeamFlag
    {
        Alliance = 1,
        Rebel = 2,
        Neutral = 4,        
    }

}
