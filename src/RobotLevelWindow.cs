/*
 * Lists the AI robot levels and opens the robot room. Picking an unlocked level selects its id,
 * the custom button selects 0, and both load BotRoomWindow. The list data is built once, on the
 * first render, from RobotConfigs.aiLevels and reused on later renders. Rendering ends by clearing
 * IsRendering after the list's own render task finishes.
 */
using UnityEngine;
using System.Collections;
using client;
using com.syvanex.data;
using System.Collections.Generic;

public class RobotLevelWindow : Window
{
    public GameObject custom;
    private RobotLevelListMgr levelListMgr;

    private RobotLevelListData[] levelListDatas;

    public override void Awake()
    {
        base.Awake();
        
        this.levelListMgr = NGUITools.GetInChild<RobotLevelListMgr>(gameObject);
        levelListMgr.onItemSelected += OnItemSelected;

        UIEventListener.Get(custom).onClick += OnCustom;
        
    }

    private void OnItemSelected(BaseListItem<RobotLevelListData> item)
    {
        // A locked level shows only a notice naming it and does not open the room.
        if (item.data.locked)
        {
            Callboard.Show(302, item.data.name);
            return;
        }

        RobotLevelData.SelectLevel(item.data.id);
        WindowMgr.LoadWindow("BotRoomWindow");
    }

    private void OnCustom(GameObject go)
    {
        RobotLevelData.SelectLevel(0);
        WindowMgr.LoadWindow("BotRoomWindow");
    }

    protected override IEnumerator RenderTask()
    {
        UserManager.TrytTriggerWeaponInstrument();

        RobotConfigs configs = RobotConfigs.Instance;
        if(configs != null)
        {
            if (levelListDatas == null)
            {
                int openid = RobotLevelData.OpenID;

                int index = 0;
                levelListDatas = new RobotLevelListData[configs.aiLevels.Count];
                foreach (AILevel lvl in configs.aiLevels)
                {
                    // Both flags are relative to OpenID. For example, with OpenID 3, levels 1 and
                    // 2 get the first flag true, level 3 gets both flags false, and levels 4 and
                    // up get the second flag true.
                    levelListDatas[index] = RobotLevelListData.toData(lvl, (lvl.id < openid), (lvl.id > openid));
                    ++index;
                }

            }
            levelListMgr.SetDataSouce(this.levelListDatas);
            yield return StartCoroutine(RenderLevelList());           
         }

    }

    private IEnumerator RenderLevelList()
    {
        yield return StartCoroutine(levelListMgr.RenderTask());
        
        int levelindex = RobotLevelData.LevelID - 1;
        if (levelindex < 0)
        {
            levelindex = 0;
        }

        IsRendering = false;
    }





}
