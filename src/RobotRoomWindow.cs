/*
 * Sets up an offline match against robots, keeping every choice in OfflineData and mirroring it in
 * the LevelChoice and RobotChoice slots. RenderTask takes one of two paths. Level 0 is the custom
 * room: it restores the hero and saved robots into the slots and enables editing. Any other level
 * takes teams, map and mode from its AILevel and GameRule and disables editing. Start checks the
 * map and applies the battle before dispatching the robot-mode event, and a window change resets
 * OfflineData to defaults.
 */
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;
using System.Collections;
using client;

public class RobotRoomWindow : Window
{
    public UIImageButton addRobot;
    public UIImageButton levelNext;
    public UIImageButton levelPrev;
    public UIImageButton start;
    public UIButton gameMode;
    public UILabel modeLabel;
    public UILabel modeTitle;
    public UIImageButton autoAim;
    public UIButton switchTeam;

    public LevelChoice levelChoice;
    /// <summary>
    /// The left slots hold the Alliance side and the right slots the other side. Slot 0 of the
    /// user's side holds the hero.
    /// </summary>
    public RobotChoice[] robotRight;
    public RobotChoice[] robotLeft;

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(this.addRobot.gameObject).onClick += OnAddRobot;
        UIEventListener.Get(this.levelNext.gameObject).onClick += OnLevelNext;
        UIEventListener.Get(this.levelPrev.gameObject).onClick += OnLevelPrev;
        UIEventListener.Get(this.start.gameObject).onClick += OnStart;
        UIEventListener.Get(this.gameMode.gameObject).onClick += OnGameMode;
        UIEventListener.Get(this.autoAim.gameObject).onClick += OnAutoAim;
        UIEventListener.Get(this.switchTeam.gameObject).onClick += OnSwitchTeam;
    }

    protected void OnEnable()
    {
        WindowMgr.onWindowChanged += OnWindowChanged;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        WindowMgr.onWindowChanged -= OnWindowChanged;

    }
    /// <summary>
    /// Resets the room state on each window change while enabled. Robots are removed, the user goes
    /// to the Alliance side, the first map comes from GetNextMapid(-1), the mode is set to 1, the
    /// equipment limit to 0, and auto-aim is turned on.
    /// </summary>
    private void OnWindowChanged(Window w)
    {
        OfflineData.ClearRobot();
        OfflineData.UserSide = RobotChoice.TeamFlag.Alliance.GetHashCode();
        OfflineData.MapID = CsGameRuleMgr.instance.GetNextMapid(-1);
        OfflineData.GameMode = 1;
        OfflineData.EquipLimit = 0;
        OfflineData.IsAutoAim = true;
    }

    protected override IEnumerator RenderTask()
    {
        // Stops here when IsPrepared is false, leaving the slots as they are.
        if(!IsPrepared())
        {
            yield break;
        }

        bool manual = true;
        int robotLevel = RobotLevelData.LevelID;
        if (robotLevel == 0)
        {
            // MapID -1 means no map has been chosen yet, so the first map and the default mode are
            // filled in.
            if(OfflineData.MapID == -1)
            {
                OfflineData.MapID = CsGameRuleMgr.instance.GetNextMapid(-1);
                OfflineData.GameMode = 1;
                OfflineData.EquipLimit = 0;
            }

            // These are the next free index for each side; the hero takes index 0 of its side. For
            // example, an Alliance user with 5 left slots and 6 saved robots fills slots 1 to 4
            // and skips the rest.
            int policestart = 0;
            int terriststart = 0;
            if(OfflineData.UserSide == RobotChoice.TeamFlag.Alliance.GetHashCode())
            {
                robotLeft[policestart++].AddPlayer(DataPool.HeroID);
            }else
            {
                robotRight[terriststart++].AddPlayer(DataPool.HeroID);
            }
            
            List<int> polices = OfflineData.GetRobotPolices();
            // The loop limit counts the hero's extra slot, so a full team stops at the array end.
            for(int i = 0; i< polices.Count && policestart + i < robotLeft.Length; ++i)
            {
                // An id without RobotData leaves its slot empty, and the next robot still takes
                // the following slot.
                RobotData data = OfflineData.GetRobot(polices[i]);
                if(data != null)
                {
                    robotLeft[policestart + i].AddRobot(data.roleid, data.robotDesc);
                }
            }
            List<int> terrists = OfflineData.GetRobotTerrists();
            for(int i = 0; i< terrists.Count && terriststart + i < robotRight.Length; ++i)
            {
                RobotData data = OfflineData.GetRobot(terrists[i]);
                if(data != null)
                {
                    robotRight[terriststart + i].AddRobot(data.roleid, data.robotDesc);
                }

            }
          
        }
        else
        {
            // A preset level rebuilds the teams from scratch, so previously saved robots are
            // cleared first.
            manual = false;
            OfflineData.ClearRobot();
            AILevel aiLevel = RobotConfigs.Instance.GetAILevel(robotLevel);

            // The user's side comes from the level's camp. Teammates fill the user's side from
            // slot 1 and enemies fill the other side from slot 0.
            OfflineData.UserSide = Converter.Camp2Side(aiLevel.camp);
            if (OfflineData.UserSide == RobotChoice.TeamFlag.Alliance.GetHashCode())
            {
                this.robotLeft[0].AddPlayer(DataPool.HeroID);
            }
            else
            {
                this.robotRight[0].AddPlayer(DataPool.HeroID);
            }

            // Map and mode come from the GameRule the level names, and the equipment limit is set
            // to 0.
            GameRule rule = CsGameRuleMgr.instance.getRule(aiLevel.levelId);
            OfflineData.MapID = rule.mapId;
            OfflineData.GameMode = rule.gameMode;
            OfflineData.EquipLimit = 0;
            if (OfflineData.UserSide == RobotChoice.TeamFlag.Alliance.GetHashCode())
            {
                this.robotLeft[0].AddPlayer(DataPool.HeroID);
                for(int i = 0 ; i < aiLevel.teamates.Count; ++i)
                {
                    AddRobot(robotLeft[i + 1], aiLevel.teamates[i]);
                }
                for(int i = 0 ; i < aiLevel.enemies.Count; ++i)
                {
                    AddRobot(robotRight[i], aiLevel.enemies[i]);
                }
            }
            else
            {
                this.robotRight[0].AddPlayer(DataPool.HeroID);
                for(int i = 0 ; i < aiLevel.teamates.Count; ++i)
                {
                    AddRobot(robotRight[i + 1], aiLevel.teamates[i]);
                }
                for(int i = 0 ; i < aiLevel.enemies.Count; ++i)
                {
                    AddRobot(robotLeft[i], aiLevel.enemies[i]);
                }
            }
        }

        // Both paths end here. The map view and mode label follow OfflineData, and the editing
        // buttons are enabled only in the custom room.
        this.levelChoice.MapID = OfflineData.MapID;
        SetModeLabel(OfflineData.GameMode , OfflineData.EquipLimit);

        addRobot.isEnabled = manual;
        levelNext.isEnabled = manual;
        levelPrev.isEnabled = manual;
        gameMode.isEnabled = manual;
        switchTeam.isEnabled = manual;
        autoAim.isPressed = OfflineData.IsAutoAim;
    }

    /// <summary>
    /// Fills every empty slot on both sides with a random prototype for that slot's camp; occupied
    /// slots, the hero's included, are kept.
    /// </summary>
    private void OnAddRobot(GameObject go)
    {
        if(!RobotLevelData.IsCustomID)
        {
            return;
        }

        for(int i = 0; i< this.robotLeft.Length; ++i)
        {
            AddRobot(robotLeft[i]);
        }
        for(int i = 0 ; i < this.robotRight.Length; ++i)
        {
            AddRobot(robotRight[i]);
        }
    }

    private void AddRobot(RobotChoice choice)
    {
        if(!choice.Exists)
        {
            int camp = client.Converter.Side2Camp((int)choice.flag);
            AddRobot(choice, OfflineAssist.RandomPrototype(camp));
        }
    }

    /// <summary>
    /// Registers the prototype in OfflineData on the slot's side and shows the returned role id and
    /// description in the slot.
    /// </summary>
    private void AddRobot(RobotChoice choice, int prototype)
    {
        RobotData robot = OfflineData.AddRobot(prototype, choice.Side);
        choice.AddRobot(robot.roleid, robot.robotDesc);
    }

    private void OnLevelNext(GameObject go)
    {        
        int mapid = OfflineData.MapID;
        // Steps until it finds an existing map with status 1; back at the chosen map (or with no
        // map for the mode) none qualifies, and the choice stays.
        while(true)
        {
            mapid = CsGameRuleMgr.instance.GetNextMapId(mapid , OfflineData.GameMode);
            Map map = CsGameRuleMgr.instance.getMap(mapid);
            if(map != null && map.status == 1)
            {
                break;
            }
            if(mapid == OfflineData.MapID || mapid == -1)
            {
                return;
            }
        }

        this.levelChoice.MapID = OfflineData.MapID = mapid;
    }

    /// <summary>
    /// Works like OnLevelNext in the other direction, using GetPrevMapId with the same stop rules.
    /// </summary>
    private void OnLevelPrev(GameObject go)
    {
        int mapid = OfflineData.MapID;
        while (true)
        {
            mapid = CsGameRuleMgr.instance.GetPrevMapId(mapid, OfflineData.GameMode);
            Map map = CsGameRuleMgr.instance.getMap(mapid);
            if (map != null && map.status == 1)
            {
                break;
            }
            if (mapid == OfflineData.MapID || mapid == -1)
            {
                return;
            }
        }
        this.levelChoice.MapID = OfflineData.MapID = mapid;
    }

    private void OnStart(GameObject go)
    {
        // A closed map shows a notice and stops; if ApplyBattle reports failure, nothing is
        // dispatched.
        if(!Judger.IsOpen(OfflineData.MapID))
        {
            Callboard.Show(83);
            return;
        }

        if (!OfflineData.ApplyBattle())
        {
            return;
        }

        EventManager.Dispatch(OfflineEvents.RobotMode);

    }

    private void OnGameMode(GameObject go)
    {
        // The mode dialog is marked offline before it loads, and the chosen mode comes back
        // through ModeSelected.
        ModeSelectNewDialog.isOnlineGame = false;
        ModeSelectNewDialog modeDlg = (ModeSelectNewDialog)DialogMgr.Load("ModeSelectNew");
        if(modeDlg != null)
        {
            modeDlg.Selected = ModeSelected;
        }
    }

    private void OnAutoAim(GameObject sender)
    {
        OfflineData.IsAutoAim = !OfflineData.IsAutoAim;
        autoAim.isPressed = OfflineData.IsAutoAim;
    }

    private void OnSwitchTeam(GameObject sender)
    {
        // Every slot on both sides is emptied and its role id removed from OfflineData. Then the
        // hero alone is placed in slot 0 of the other side, so robots have to be added again.
        for (int i = 0; i < this.robotLeft.Length; ++i)
        {
            OfflineData.RemoveRobot(robotLeft[i].roleid);
            robotLeft[i].Clear();
        }
        for (int i = 0; i < this.robotRight.Length; ++i)
        {
            OfflineData.RemoveRobot(robotRight[i].roleid);
            robotRight[i].Clear();
        }

        // Any side other than Alliance counts as not left, so switching from it moves the user to
        // Alliance.
        bool userInLeft = OfflineData.UserSide == RobotChoice.TeamFlag.Alliance.GetHashCode();
        if(userInLeft)
        {
            OfflineData.UserSide = RobotChoice.TeamFlag.Rebel.GetHashCode();
            robotRight[0].AddPlayer(DataPool.HeroID);
        }
        else
        {
            OfflineData.UserSide = RobotChoice.TeamFlag.Alliance.GetHashCode();
            robotLeft[0].AddPlayer(DataPool.HeroID);
        }
    }


    private void ModeSelected(int mode, int equiplimit)
    {
        // An unchanged mode and limit do nothing. If the current map does not support the new
        // mode, the next supporting map is taken. When there is none, a notice is shown and the
        // old mode, limit and map stay.
        if(OfflineData.GameMode != mode || OfflineData.EquipLimit != equiplimit)
        {
            if(!CsGameRuleMgr.instance.isGameRuleSurpported(OfflineData.MapID, mode))
            {
                int mapid = CsGameRuleMgr.instance.GetNextMapId(OfflineData.MapID, mode);
                if(mapid == -1)
                {
                    Callboard.Show(103);
                    return;
                }
                OfflineData.MapID = mapid;
            }
            this.levelChoice.MapID = OfflineData.MapID;
            OfflineData.GameMode = mode;
            OfflineData.EquipLimit = equiplimit;

            SetModeLabel(mode, equiplimit);

        }

    }

    /// <summary>
    /// Both mode labels get the same name built from the mode and the equipment limit.
    /// </summary>
    private void SetModeLabel(int mode, int equiplimit)
    {
        string label = EquipCondition.GetModeName(mode, equiplimit);
        this.modeLabel.text = this.modeTitle.text = label;
    }
    
}
