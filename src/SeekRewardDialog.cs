/*
 * Post-match result dialog for hide and seek, with a battle record tab and a reward detail tab.
 * Enabling it writes the win or loss text and the player's score, experience, honor and gold from
 * CurrentRoom. It also subscribes to FightManager.onSelfFightDetail, so these fields refresh when
 * the detail arrives later. RenderPanel clears the old selection, marks one tab button and panel
 * active, and builds that tab's list. Disabling clears the selection, drops the room's stored
 * results and unsubscribes.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;
using com.syvanex.data;

public class SeekRewardDialog : CloseDialog {

    private enum Type
    {
        Record,
        Detail,
    }

    public UIImageButton btnRecord;
    public UIImageButton btnDetail;
    public GameObject tabRecord;
    public GameObject tabDetail;
    public GameObject btnShare;
    public GameObject btnStrong;

    public UILabel result;
    public UILabel score;
    public UILabel honor;
    public UILabel gold;
    public UILabel exp;

    public BattleRecordListMgr records;
    public SeekRewardDetailMgr details;

    Type panelType;
    GameObject tabPanel;
    UIImageButton selected;

    public override void Awake()
    {
        base.Awake();
        InitLoader();
        btnRecord.openSelect = btnDetail.openSelect = true;
        // Tabs switch when the button is pressed down, not on click, and the release event is
        // ignored.
        UIEventListener.Get(btnRecord.gameObject).onPress += OnRecord;
        UIEventListener.Get(btnDetail.gameObject).onPress += OnDetail;
        UIEventListener.Get(btnShare).onClick += OnShare;
        UIEventListener.Get(btnStrong).onClick += OnStrong;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // panelType is reset to Record, but no panel is shown until RenderPanel runs.
        panelType = Type.Record;
        com.syvanex.fight.ScHideFightResult fightResult = CurrentRoom.HideFightResult;
        // Only winside 1 picks the first text id; a missing result also takes the second.
        result.text = TextPool.Get(fightResult != null && fightResult.winside == 1 ? 792 : 793);
        OnSelfDetail();

        FightManager.onSelfFightDetail += OnSelfDetail;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        ClearSelect();
        CurrentRoom.HideFightResult = null;
        CurrentRoom.HideSelfFightDetail = null;
        FightManager.onSelfFightDetail -= OnSelfDetail;
    }

    /// <summary>
    /// Showing the dialog always opens the record tab.
    /// </summary>
    public void OnShowDialog()
    {
        RenderPanel(Type.Record);
    }

    void OnRecord(GameObject go, bool press)
    {
        if (press) { RenderPanel(Type.Record); }
    }

    void OnDetail(GameObject go, bool press)
    {
        if (press) { RenderPanel(Type.Detail); }
    }

    void OnSelfDetail()
    {
        com.syvanex.fight.ScHideSelfFightDetail detail = CurrentRoom.HideSelfFightDetail;
        if (detail != null)
        {
            score.text = detail.score.ToString(CultureInfo.InvariantCulture);
            exp.text = Format(detail.exp, detail.vipexp);
            honor.text = Format(detail.bloodgem, detail.firstwinbloodgem);
            gold.text = Format(detail.money, detail.vipmoney);

            // Details are rebuilt here only when the detail tab is showing; otherwise RenderPanel
            // builds them when that tab is chosen.
            if (tabDetail.activeInHierarchy)
            {
                RenderDetails(detail.hideprops);
            }
        }
        else
        {
            // Without a detail, all four labels are blanked instead of keeping values from an
            // earlier match.
            score.text = gold.text = honor.text = exp.text = string.Empty;
        }
    }

    void OnShare(GameObject go)
    {
        ThirdPartyDelegate.Instance.ShareScreen("battleRecord");
    }

    void OnStrong(GameObject go)
    {
        
    }

    void RenderPanel(Type type)
    {
        // ClearSelect runs first so the previous button and panel are turned off before the new
        // pair is stored in selected and tabPanel.
        ClearSelect();
        panelType = type;
        switch (panelType)
        {
            case Type.Record: selected = btnRecord; tabPanel = tabRecord; break;
            case Type.Detail: selected = btnDetail; tabPanel = tabDetail; break;
        }
        selected.isSelected = selected.isPressed = true;
        tabPanel.SetActive(true);

        switch (panelType)
        {
            case Type.Record: RenderRecords(); break;
            case Type.Detail:
                if (CurrentRoom.HideSelfFightDetail != null)
                {
                    RenderDetails(CurrentRoom.HideSelfFightDetail.hideprops);
                }
                break;
        }
    }

    void ClearSelect()
    {
        if (selected != null)
        {
            selected.isSelected = selected.isPressed = false;
            selected = null;
        }
        if (tabPanel != null)
        {
            tabPanel.SetActive(false);
            tabPanel = null;
        }
    }

    void RenderRecords()
    {
        com.syvanex.fight.ScHideFightResult fightResult = CurrentRoom.HideFightResult;
        // With no result, the record list is left as it was.
        if (fightResult == null) return;

        List<BattleRecordItemData> items = new List<BattleRecordItemData>();
        foreach (KeyValuePair<int, com.syvanex.fight.HideFightResultInfo> kv in fightResult.resulttable)
        {
            BattleSidePlayer sider = CurrentRoom.instance.getUserInfo(kv.Key);
            // Players missing from the room's user info are skipped, so the list can be shorter
            // than the result table.
            if (sider != null)
            {
                BattleRecordItemData item = new BattleRecordItemData
                {
                    mode = CurrentRoom.instance.gamemode,
                    roleid = kv.Key,
                    deaths = kv.Value.diecount,
                    kills = kv.Value.killcount,
                    score = kv.Value.starscore,
                    side = kv.Value.side,
                    star = kv.Value.equipbeststar,
                    playerName = sider.playerInfo.prop.name,
                    head = sider.playerInfo.prop.iconid,
                    rank = sider.playerInfo.prop.rank,
                    online = true,
                    loader = loader,
                    vipLevel = sider.playerInfo.prop.vipstatus,
                };
                foreach (KeyValuePair<int, int> p in kv.Value.hidemedals)
                {
                    // Only the medal keys are kept; the values in hidemedals are not read here.
                    item.seekmedal.Add(p.Key);
                }
                items.Add(item);
            }
        }

        items.Sort(BattleRecordItemComparer.instance);
        records.SetDataSouce(items);
        StartCoroutine(records.RenderTask());
    }

    void RenderDetails(List<int> hideprops)
    {
        List<SeekRewardDetailData> items = new List<SeekRewardDetailData>();
        foreach (int id in hideprops)
        {
            // Prop ids can be negative. The absolute value finds the prop, and the signed id is
            // kept as status, so SeekRewardDetailItem shows its mark only for positive ids.
            SeekProp prop = GameData.instance.GetSeekProp(Mathf.Abs(id));
            if (prop != null)
            {
                items.Add(new SeekRewardDetailData
                {
                    prop = prop,
                    status = id,
                });
            }
        }
        details.SetDataSouce(items);
        StartCoroutine(details.RenderTask());
    }

    static string Format(int val1, int val2)
    {
        // Appends a bonus in NGUI color markup when val2 is positive: Format(120, 30) gives
        // "120+[4040ff]30[-]", and Format(120, 0) gives "120".
        return val2 > 0 ? string.Format("{0}+[4040ff]{1}[-]", val1, val2) : val1.ToString(CultureInfo.InvariantCulture);
    }
}
