/*
 * Result dialog for the endless PVE battle. OnShowDialog reads the room's PVE fight result, ranks
 * the players that have user info by score into the fixed record slots, plays the win or lose
 * effect and shows the player's own score and round, then draws personal details through
 * OnSelfDetail. Because those details can arrive separately, OnSelfDetail is also subscribed to
 * FightManager.onSelfFightDetail while enabled. OnDisable clears the UI and effects and resets the
 * room's PVE state, so each opening depends on fresh data.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class EndlessReward : Dialog {
    [Serializable]
    public class PlayerRecord {
        public UILabel name;
        public VipLevel vip;

        /// <summary>
        /// A null record blanks the slot and resets its VIP level to 0.
        /// </summary>
        public void Render(RecordData data) {
            if(data != null) {
                name.text = data.name;
                vip.SetLevel(data.vip, false, false);
            } else {
                name.text = string.Empty;
                vip.SetLevel(0, false, false);
            }
        }
    }
    public PlayerRecord[] records;

    public UILabel score;
    public UILabel round;

    public UILabel killcount;
    public UILabel combokill;
    public UILabel props;
    public UILabel ranks;
    public UnityEngine.Transform arrow;

    public UILabel rank_diff;

    public MoneyPair[] moneys;
    public ItemPair[] items;

    public GameObject check;
    public UIButton confirm;

    public ParticleSystem fx_win;
    public ParticleSystem fx_lose;

    public class RecordData {
        public int score;
        public string name;
        public int vip;
    }

    public override void Awake() {
        InitLoader();
        UIEventListener.Get(check).onClick += OnCheck;
        UIEventListener.Get(confirm.gameObject).onClick += OnConfirm;
        Clear();
    }

    public void OnShowDialog() {
        var data = CurrentRoom.PVEFightResult;
        List<RecordData> records = new List<RecordData>();
        bool win = false;
        int self_score = 0;
        int self_round = 0;
        if(data != null) {
            win = data.win > 0;
            self_round = data.round;
            foreach (var score in data.scores) {
                var info = CurrentRoom.instance.getUserInfo(score.Key);
                if (info != null) {
                    records.Add(new RecordData() {
                        name = info.playerInfo.prop.name,
                        score = score.Value,
                        vip = info.playerInfo.prop.vipstatus,
                    });
                }
                // The owner's score is taken even when no user info was found for the entry.
                if(UserManager.isOwner(score.Key)){
                    self_score = score.Value;
                }
            }
            records.Sort(Compare);
        }
        // Sorted players fill slots in order; slots beyond the player count are blanked, and
        // players beyond the slot count are not shown.
        int i = 0;
        for (; i < records.Count && i < this.records.Length; i++) {
            this.records[i].Render(records[i]);
        }
        for (; i < this.records.Length; i++) {
            this.records[i].Render(null);
        }
        if (win) {
            fx_win.gameObject.SetActive(true);
            fx_win.Play();
        } else {
            fx_lose.gameObject.SetActive(true);
            fx_lose.Play();
        }
        score.text = self_score.ToString(CultureInfo.InvariantCulture);
        round.text = self_round.ToString(CultureInfo.InvariantCulture);

        OnSelfDetail();
    }

    public override void OnEnable() {
        base.OnEnable();
        FightManager.onSelfFightDetail += OnSelfDetail;
    }

    private void Clear() {
        ClearResult();
        ClearDetail();
    }
    private void ClearResult() {
        for (int i = 0; i < records.Length; i++) {
            records[i].Render(null);
        }
        score.text = "0";
        round.text = "0";
    }
    private void ClearDetail() {
        killcount.text = "0";
        combokill.text = "0";
        props.text = "0";
        ranks.text = "-";

        rank_diff.text = "0";

        for (int i = 0; i < moneys.Length; i++) {
            moneys[i].gameObject.SetActive(false);
        }
    }

    public override void OnDisable() {
        base.OnDisable();
        Clear();
        // Clear fx
        fx_win.Stop();
        fx_win.Clear(true);
        fx_win.gameObject.SetActive(false);
        fx_lose.Stop();
        fx_lose.Clear(true);
        fx_lose.gameObject.SetActive(false);

        // Clearing this shared room state means a later open without new data shows the cleared
        // defaults.
        CurrentRoom.PVEFightResult = null;
        CurrentRoom.PVEEndlessSelfDetail = null;
        CurrentRoom.PVE_LevelId = -1;
        CurrentRoom.equipRepairCost.Clear();
        CurrentRoom.instance.Clear();
        FightManager.onSelfFightDetail -= OnSelfDetail;
    }

    private void OnCheck(GameObject go) {
        // The dialog is hidden and cleared before the clan window opens on its craft panel.
        DialogMgr.HideAndClear(this);
        ClanWindow.panelType = ClanWindow.PanelType.Craft;
        WindowMgr.LoadWindow("NewClanWindow");
    }
    private void OnConfirm(GameObject go) {
        DialogMgr.Hide(this, false);
    }
    private void OnSelfDetail() {
        var data = CurrentRoom.PVEEndlessSelfDetail;
        if (data != null) {
            killcount.text = data.kill.ToString(CultureInfo.InvariantCulture);
            combokill.text = data.combokill.ToString(CultureInfo.InvariantCulture);
            props.text = data.pick.ToString(CultureInfo.InvariantCulture);
            // Example: rank 12000 shows "1w+", rank 9999 shows 9999.
            if(data.rank >= 10000) {
                ranks.text = "1w+";
            } else {
                ranks.text = data.rank.ToString(CultureInfo.InvariantCulture);
            }
            // The cap uses the absolute value but the shown number keeps its sign: -250 shows
            // -250, -1500 shows "1k+".
            int c = data.rankdiff >= 0 ? data.rankdiff : -data.rankdiff;
            if (c >= 1000) {
                rank_diff.text = "1k+";
            } else {
                rank_diff.text = data.rankdiff.ToString(CultureInfo.InvariantCulture);
            }
            // The arrow turns 90 degrees about z for a gain or no change and -90 for a loss.
            arrow.localEulerAngles = Vector3.forward * (data.rankdiff >= 0 ? 90 : -90);

            // Money slots are filled in a fixed order, skipping zero amounts, so shown entries are
            // packed from slot 0 and the rest hidden. Example: no bloodgem, money 50 with vip 10
            // puts gold "50+10" in slot 0.
            int index = 0;
            if (data.bloodgem > 0) {
                moneys[index++].Set("Icon_whitegem", data.bloodgem.ToString(CultureInfo.InvariantCulture));
            }
            if (data.money > 0 || data.vipmoney > 0) {
                moneys[index++].Set("Icon_gold", string.Format("{0}+{1}", data.money, data.vipmoney));
            }
            if (data.exp > 0 || data.vipexp > 0) {
                moneys[index++].Set("Icon_exp", string.Format("{0}+{1}", data.exp, data.vipexp));
            }
            if(data.endlessmoney > 0) {
                moneys[index++].Set("Icon_ChallangeCoin", data.endlessmoney.ToString(CultureInfo.InvariantCulture));
            }
            for (; index < moneys.Length; index++ )
            {
                moneys[index].gameObject.SetActive(false);
            }

            index = 0;
            // items and itemsnum are read at the same index; only as many items as there are slots
            // are rendered.
            for (; index < items.Length && index < data.items.Count; index++) {
                StartCoroutine(items[index].RenderTask(loader, data.items[index], data.itemsnum[index]));
            }
        } else {
            ClearDetail();
        }
    }

    /// <summary>
    /// Descending by score: 500 sorts before 300.
    /// </summary>
    static int Compare(RecordData d1, RecordData d2) {
        // 倒序
        return d2.score - d1.score;
    }
}
