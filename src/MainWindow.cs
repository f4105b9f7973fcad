/*
 * The main window binds its buttons to the windows and dialogs they open. It keeps five flag
 * holders (talent, online prize, gacha, mail, match) in step with manager events, and packs the
 * first-charge, level-up and mailbox buttons into three slot positions. Awake binds clicks, caches
 * flags and slots, and subscribes to user-info and cash-gem events until OnDestroy. OnEnable and
 * OnDisable manage the other subscriptions, and RenderTask does a full refresh one frame after
 * rendering starts. QuickModeDlg lists quick-game modes, optionally without ranked ones, and
 * passes the chosen id to UserManager. The main window starts a mode when the quick-game button is
 * clicked or when QuickModeChanged fires.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using com.syvanex.data;



public class MainWindow : Window {


    public GameObject weekCard;
    public GameObject vipGift;
    public GameObject firstCharge;
    public UISprite chargeIcon;

    public GameObject annonce;
    public GameObject gacha;
    public GameObject onlinePrize;
    public GameObject activity;
    public GameObject equip;
    public GameObject talent;
    public GameObject ranking;
    public GameObject dailyTask;
    public GameObject quickGame;
    public UILabel quickMode;
    public GameObject quickOption;
    public GameObject advertise;


    [HideInInspector]
    private FlagHolder talentFlag, onlineFlag, gachaFlag, mailFlag, matchFlag;

    //==========goto due to new requirement==========
    public UISprite firstChargeSprite;
    public GameObject firstChargeRewardObject;
    public GameObject levelupRewardObject;

    public GameObject mailboxObject;
    public GameObject matchObj;

    /// <summary>
    /// Holds the first-charge, level-up and mailbox buttons' original local positions, in that
    /// order. Reposition hands these slots out to the visible buttons.
    /// </summary>
    private Vector3[] rwardPos = new Vector3[3];


    public override void Awake() {
        base.Awake();

        if (GlobalConfigs.isInReview) {
            // In review mode only the week-card button is hidden. Its click handler is still bound
            // below.
            weekCard.gameObject.SetActive(false);
		}

        UIEventListener.Get(weekCard).onClick += OnWeekCard;
	    UIEventListener.Get(vipGift).onClick += OnVipGift;
        UIEventListener.Get(firstCharge).onClick += OnFirstCharge;


        UIEventListener.Get(annonce).onClick += OnAnnounce;
        UIEventListener.Get(gacha).onClick += OnGacha;
        UIEventListener.Get(onlinePrize).onClick += OnlinePrize;
        UIEventListener.Get(activity).onClick += OnActivity;
        UIEventListener.Get(equip).onClick += OnEquip;
        UIEventListener.Get(talent).onClick += OnTalent;
        UIEventListener.Get(ranking).onClick += OnRanking;
        UIEventListener.Get(dailyTask).onClick += OnDailyTask;
        UIEventListener.Get(advertise).onClick += OnAdvertise;
        UIEventListener.Get(quickGame).onClick += OnQuickGame;
        UIEventListener.Get(quickOption).onClick += OnQuickOption;

        talentFlag = talent.GetComponent<FlagHolder>();
        onlineFlag = onlinePrize.GetComponent<FlagHolder>();
        gachaFlag = gacha.GetComponent<FlagHolder>();
        mailFlag = mailboxObject.GetComponent<FlagHolder>();
        matchFlag = matchObj.GetComponent<FlagHolder>();

        //==========goto due to new requirement==================
        firstChargeRewardObject.SetActive(false);
        levelupRewardObject.SetActive(false);

        // These two handlers live from Awake to OnDestroy rather than OnEnable to OnDisable, so
        // reward buttons keep updating while the window is disabled.
        UserManager.onUserInfoLoaded += RefreshRewardState;
        RechargeData.OnCashGemFetched += RefreshRewardState;

        UIEventListener.Get(firstChargeRewardObject).onClick += OnFirstChargeReward;
        UIEventListener.Get(levelupRewardObject).onClick += OnLevelupReward;
        UIEventListener.Get(mailboxObject).onClick += OnMailBox;

        if (matchObj != null) {
            UIEventListener.Get(matchObj).onClick += OnMatch;

        }

        // The positions are captured before any Reposition runs, so they record the scene layout
        // rather than a moved one.
        rwardPos[0] = firstChargeRewardObject.transform.localPosition;
        rwardPos[1] = levelupRewardObject.transform.localPosition;
        rwardPos[2] = mailboxObject.transform.localPosition;
	}

    void OnLevelupReward(GameObject go) {
        DialogMgr.queueDialog("LevelUpBouns", false);
	}

    void OnFirstChargeReward(GameObject go) {
        DialogMgr.queueDialog("FirstRecharge", false);
    }

    void OnMailBox(GameObject go) {
        WindowMgr.LoadWindow("MailBoxWindow");
    }

    void OnMatch(GameObject go) {
        WindowMgr.LoadWindow("MatchWindow");
    }

    public override void OnDestroy() {
        base.OnDestroy();
        UserManager.onUserInfoLoaded -= RefreshRewardState;
        RechargeData.OnCashGemFetched -= RefreshRewardState;
    }

    protected override IEnumerator RenderTask () {

        // RenderTask waits one frame before refreshing.
        yield return 0;

        //update global state
        OnRechangeCharged();
        // FirstRechargeChanged is subscribed here rather than in OnEnable. OnDisable removes it.
        RechargeManager.FirstRechargeChanged += OnRechangeCharged;

        PointChanged();
        OnlineChanged();

        UserManager.CheckShowAnnouce();
        UserManager.TrytTriggerWeaponInstrument();

        OnGachaChanged();

        RefreshRewardState();

        // OnMailAttached ignores its argument, so -1 only triggers the mail flag refresh.
        OnMailAttached(-1);

        RefreshMatchState();
    }

    /// <summary>
    /// The match flag is on when the status is 0 and there is no qualifier, or when the status is
    /// -3 or -2 and Detail shows fights left. For example, status -2 with 2 fights left sets it,
    /// and 0 fights left clears it. Any other status clears it.
    /// </summary>
    void RefreshMatchState() {
        int state = MatchManager.LeagueStatus.curstatus;
        // 资格赛
        bool matchAvail = false;
        switch(state) {
        case 0:
            if (!MatchManager.HasQualifier) {
                // 没拿到匹配编号
                matchAvail = true;
            }
            break;

        case -3:
        case -2:
            if (MatchManager.Detail != null && MatchManager.Detail.leftfightnum > 0) {
                matchAvail = true;
            }
            break;
        }

        FlagHolder.Changed(matchFlag, matchAvail);
    }

    void RefreshRewardState() {

        // The first-charge button shows while cashgemall is between 0 and 7800 inclusive. At 600
        // or more its sprite becomes BTN_Recharge, and nothing here sets it back. For example, 600
        // shows the button with BTN_Recharge, while 7801 hides it.
        if (RechargeData.cashgemall >= 0 && RechargeData.cashgemall <= 7800) {
            firstChargeRewardObject.SetActive(true);
            if (RechargeData.cashgemall >= 600) {
                firstChargeSprite.spriteName = "BTN_Recharge";
            }
        } else {
            if (firstChargeRewardObject.activeSelf)
                firstChargeRewardObject.SetActive(false);
        }

        // The level-up button shows while the player's rank is below 30. When first-charge is
        // hidden, it first takes that button's world position, and Reposition then sets its local
        // position from the slots.
        if (UserManager.userInfo.pro != null && UserManager.userInfo.pro.rank < 30) {
            levelupRewardObject.SetActive(true);
            if (!firstChargeRewardObject.activeSelf) {
                levelupRewardObject.transform.position = firstChargeRewardObject.transform.position;
            }
           
        } else {
            if (levelupRewardObject.activeSelf)
                levelupRewardObject.SetActive(false);
        }

        // Reposition runs after both visibility decisions, so slot assignment sees the final
        // state.
        Reposition();
    }


    public void OnEnable () {
        ActivityManager.DailyTaskAdvance += DailyTaskAdvance;
        TalentManager.PointChanged += PointChanged;
        UserManager.dailyrewardGet += OnDailiRewardGet;

        // The label is refreshed from the current quick mode on every enable, covering changes
        // made while disabled.
        quickMode.text = UserManager.QuickMode.name;
        UserManager.QuickModeChanged += OnQuickModeChanged;

        MailManager.MailNotify += OnMailNotify;
        MailManager.MailAttached += OnMailAttached;
	}

    /// <summary>
    /// Visible buttons take slots in the order first-charge, level-up, mailbox. For example, with
    /// first-charge hidden, level-up takes slot 0 and the mailbox takes slot 1. The mailbox does
    /// not advance the index because it is last.
    /// </summary>
    void Reposition()
    {
        int posIdx = 0;
        if (firstChargeRewardObject.activeSelf) {
            firstChargeRewardObject.transform.localPosition = rwardPos[posIdx++];
        }

        if (levelupRewardObject.activeSelf) {
            levelupRewardObject.transform.localPosition = rwardPos[posIdx++];
        }

        if (mailboxObject.activeSelf) {
            mailboxObject.transform.localPosition = rwardPos[posIdx];
        }

    }
    public override void OnDisable () {

        base.OnDisable();

        ActivityManager.DailyTaskAdvance -= DailyTaskAdvance;
        TalentManager.PointChanged -= PointChanged;
        UserManager.dailyrewardGet -= OnDailiRewardGet;
        RechargeManager.FirstRechargeChanged -= OnRechangeCharged;

        UserManager.QuickModeChanged -= OnQuickModeChanged;

        MailManager.MailAttached -= OnMailAttached;
        MailManager.MailNotify -= OnMailNotify;

        // Every flag is turned off on disable. They return only when RenderTask or an event sets
        // them again.
        FlagHolder.Changed(talentFlag, false);
        FlagHolder.Changed(onlineFlag, false);
        FlagHolder.Changed(gachaFlag, false);
        FlagHolder.Changed(mailFlag, false);
        FlagHolder.Changed(matchFlag, false);
    }


    #region private
    private void PointChanged() {
        // The talent flag is updated only while the Talent feature passes Deblocker.CheckOpen.
        // Otherwise the flag keeps its last value.
        if (Deblocker.CheckOpen("Talent", false)) {
            FlagHolder.Changed(talentFlag, TalentManager.PointAvailable);
        }
    }

    private void OnGachaChanged() {
        FlagHolder.Changed(gachaFlag, ActivityManager.HasFreeGacha);
    }

    private void DailyTaskAdvance(int taskid){
        UpdatePrizeState();
    }

    private void OnlineChanged(){
        UpdatePrizeState();
    }

    private void OnDailiRewardGet(com.syvanex.user.ScDailyRewardRet reward) {
        UpdatePrizeState();
    }

    /// <summary>
    /// The online flag is on if the daily reward is unclaimed, if a positive next-online-reward
    /// time has been reached, or if a daily task is available. A nextOnlineRewardTime of 0 never
    /// counts as reached.
    /// </summary>
    private void UpdatePrizeState(){
        bool online = UserManager.scDailyRewardInfo.rewarded == 0 ||
          (0 < UserManager.nextOnlineRewardTime && UserManager.nextOnlineRewardTime <= Time.realtimeSinceStartup) ||
            ActivityManager.IsDailyTaskAvail;
        FlagHolder.Changed(onlineFlag, online);
    }

    private void OnRechangeCharged(){
        // The charge icon is hidden once a first recharge exists. A missing icon is skipped.
        if (chargeIcon != null)
            chargeIcon.gameObject.SetActive (!RechargeManager.HasFirstRecharge);
    }
    #endregion

    #region OnClick

    private void OnWeekCard(GameObject go){
        WindowMgr.LoadWindow ("WeekCardWindow");
    }

    private void OnVipGift(GameObject go){
        // The activity form opens on its packs panel, but only if the window can be found.
        ActivityForm activityForm = (ActivityForm)WindowMgr.GetWindow ("ActivityForm");
        if (activityForm != null) {
            activityForm.Render (ActivityForm.PanelType.Packs);
            WindowMgr.Show (activityForm, true);
        }
    }

    private void OnFirstCharge(GameObject go){
        RechargeManager.GoRecharge(true);
    }

    private void OnAnnounce(GameObject go) {
        DialogMgr.Load("Annoncement");
    }

    private void OnGacha(GameObject go){
        WindowMgr.LoadWindow ("GachaWindow");
    }

    private void OnlinePrize(GameObject go){
        WindowMgr.LoadWindow ("PrizeWindow");
    }

    private void OnActivity(GameObject go){
        WindowMgr.LoadWindow ("RouletteWindow");
    }

    private void OnEquip(GameObject go){
        WindowMgr.LoadWindow ("EquipWindow");
    }

    private void OnTalent(GameObject go){
        if (Deblocker.CheckOpen("Talent", true))
            WindowMgr.LoadWindow ("TalentWindow");
    }

    private void OnRanking(GameObject go){
        WindowMgr.LoadWindow ("RankingWindow");
    }



    private void OnDailyTask(GameObject go){
        WindowMgr.LoadWindow ("BarrackWindow");
    }

    private void OnAdvertise(GameObject go){
    }

    /// <summary>
    /// A mode change both relabels the button and immediately starts the new mode.
    /// </summary>
    private void OnQuickModeChanged() {
        QuickGame mode = UserManager.QuickMode;
        quickMode.text = mode.name;
        GoQuickGame(mode);
    }

    void OnMailNotify() {
        // The mail flag is on when the mail list has any entry or there are unread mails.
        // OnMailAttached applies the same rule.
        FlagHolder.Changed(mailFlag, MailManager.maillist.Count > 0 || MailManager.UnReads);
    }

    void OnMailAttached(int ret) {
        FlagHolder.Changed(mailFlag, MailManager.maillist.Count > 0 || MailManager.UnReads);
    }

    private void GoQuickGame(QuickGame quick) {
        // A mode with rank above 0 goes through RankManager.Create(0) and shows QualifyingWindow
        // flagged as a quick join. Any other mode calls FightManager.ShowLine(true).
        if (quick.rank > 0) {
            // 排位赛 直接创建副本
            QualifyingWindow window = (QualifyingWindow)WindowMgr.GetWindow("QualifyingWindow");
            if (window != null) {
                RankManager.Create(0);
                window.isQuickJoin = true;
                WindowMgr.Show(window, true);
            }
        } else {
            FightManager.ShowLine(true);
        }
    }

    private void OnQuickGame(GameObject go){
        GoQuickGame(UserManager.QuickMode);
	}

    private void OnQuickOption(GameObject go){
		DialogMgr.Load ("QuickMode");
	}
    #endregion
}


public class QuickModeDlg: Dialog {

    public QuickModeMgr quickModes;
	/// <summary>
	/// This is static and reset to true on every OnDisable, so setting it to false affects only the
	/// next showing.
	/// </summary>
	public static bool IncludingRank = true;


	public override void Awake () {
		quickModes.onItemSelected += OnItemSelected;
	}

	public override void OnEnable()	{
        base.OnEnable();
        // While the dialog is enabled, clicking the dimmed background closes it. OnDisable removes
        // the delegate.
        UIDimmer.instance.backgroundClickedDelegate = onClose;

    }

    public override void OnDisable(){
		base.OnDisable();
        IncludingRank = true;
        UIDimmer.instance.backgroundClickedDelegate = null;
    }


    /// <summary>
    /// With IncludingRank, the list binds to the full mode collection. Otherwise it binds to a copy
    /// without modes whose rank is above 0. Either way, the list's RenderTask runs as a coroutine
    /// on this dialog.
    /// </summary>
    public void OnShowDialog() {

		Dictionary<int, QuickGame>.ValueCollection mode = GameData.instance.quickGames.Values;
		if (IncludingRank) {
			quickModes.SetDataSouce(mode);
		    StartCoroutine(quickModes.RenderTask());
		    return;
		}

		LinkedList<QuickGame> list = new LinkedList<QuickGame>();
		foreach (QuickGame item in mode){
			if (item.rank > 0)
				continue;
			list.AddLast(item);
		}
		quickModes.SetDataSouce (list);
		StartCoroutine(quickModes.RenderTask());
	}
	

	private void OnItemSelected(BaseListItem<QuickGame> item) {

		// A null selection is ignored. Otherwise the chosen id goes to UserManager.QuickChange and
		// the dialog closes.
		if (item != null) {
			UserManager.QuickChange(item.data.id);
			onClose();
		}
	}
}


public class QuickModeItem: BaseListItem<QuickGame> {

    public UILabel Name;

    /// <summary>
    /// Drawing is synchronous, and yield break ends the coroutine at once.
    /// </summary>
    protected override IEnumerator RenderTask() {
        Name.text = data.name;
        yield break;
    }
}


/// <summary>
/// This non-generic subclass lets the generic list be attached to a Unity object as a component.
/// </summary>
public class QuickModeMgr: ListComponent<QuickGame> {

}
