/*
 * Keeps the signed-in player's client-side state in static fields: role id, three currency
 * balances, the server property record, fight statistics, daily and online reward data,
 * newbie-guide flags and owned head icons. Server messages arrive through SynUserInfo, SynAccount,
 * OnSyncFreshStatus and the many Response overloads, which copy data into that state and then
 * raise static events, queue dialogs or show Callboard notices. The CanBuy family compares prices
 * with the balances before a purchase and shows a notice or the recharge window when the player is
 * short. Guide progress travels to and from the server as one integer that packs three flag bits
 * above a step number. Level-up dialogs are held back during gacha or the guide wizard, and
 * CheckLevelUp shows them later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.chart;
using com.syvanex.data;
using com.syvanex.equip;
using com.syvanex.item;
using com.syvanex.login;
using com.syvanex.shop;
using com.syvanex.user;
using UnityEngine;

/// <summary>
/// Static holder with no instances, so its state lasts for the whole app run. Reset clears only the
/// session-sensitive part of it.
/// </summary>
public static class UserManager
{
    /// <summary>
    /// Mutable player record. pro stays null until the first SynUserInfo, and the getters that test
    /// for it fall back to defaults until then.
    /// </summary>
    public class UserInfo
    {
        public int id;
        /// <summary>
        /// Balance that gem prices are checked against: GetGem returns it, and CanBuy compares
        /// shop.gem and gift.price with it.
        /// </summary>
        public int gold;
        /// <summary>
        /// Balance that shop.gold prices, repairs and researcher costs are checked against.
        /// </summary>
        public int money;
        /// <summary>
        /// Balance that bloodGem prices are checked against; GetHornor returns it, and reward
        /// dialogs show bloodgem as honor.
        /// </summary>
        public int diamond;
        public Property pro;
    }

    public const int MaxGreenLineLevel = 19;
    /// <summary>
    /// When the login-day count passes this value, Response(ScDailyRewardInfo) subtracts it from
    /// accday and switches GameData.dailyType to 1.
    /// </summary>
    public const int MinHighLineLevel = 30;
    /// <summary>
    /// Bit 11 (value 2048) marks the guide fight as passed. The step number sits in the low byte,
    /// masked with 0xFF in OnSyncFreshStatus, so it never overlaps the flag bits 9 to 11.
    /// </summary>
    public const int GreenModePassedFlag = 1 << 11;
    /// <summary>
    /// Final welcome-mode step. A progress at or above 14 counts as finished, and any upload sends
    /// a step no higher than 14.
    /// </summary>
    public const int maxNewhandProgress = 14;
    /// <summary>
    /// Inverted meaning: the bit (1024) is set while the buy step is NOT cleared. OnSyncFreshStatus
    /// reads a zero bit as cleared.
    /// </summary>
    public const int GreenBuyClearedFlag = 1 << 10;
    /// <summary>
    /// Inverted like the buy flag: the bit (512) is set while the equip step is still pending.
    /// </summary>
    public const int GreenEquipClearedFlag = 1 << 9;

    /// <summary>
    /// A single readonly instance whose fields are overwritten in place, so any reference taken
    /// through userInfo stays current.
    /// </summary>
    private static readonly UserInfo mUserInfo = new UserInfo();

    public static event Action<int> createRoleResult;
    public static event Action<string> rollingMessageReceived;
    public static event Action<ScDailyRewardRet> dailyrewardGet;
    /// <summary>
    /// Raised by OnSyncFreshStatus with the decoded step, but only when the fight is passed and the
    /// step is below 14.
    /// </summary>
    public static event Action<int> freshStatusChanged;

    public static bool isAnnouceShowed = false;
    public static bool isSnsRewarding = false;
    public static bool isUpTier = false;
    // 建筑升级，升级对话框弹出推迟到抽卡结束后
    public static bool LevelUpInGacha = false;
    /// <summary>
    /// Set when the rank rises while the guide wizard is showing. CheckLevelUp clears it and queues
    /// the LevelUp dialog that was held back.
    /// </summary>
    public static bool LevelUpInGreen = false;
    public static event Action refreshGreenFightStatus;

    /// <summary>
    /// int.MaxValue means no guide status has arrived yet. IsWelcomModeFinished excludes it, and
    /// CheckShowAnnouce waits until a real value replaces it.
    /// </summary>
    public static int greenHandProgress = int.MaxValue;
    /// <summary>
    /// Backing field for isGreenFightFinished. OnSyncFreshStatus writes it directly so that syncing
    /// from the server does not trigger the setter's upload.
    /// </summary>
    public static bool _isGreenFightFinished = false;
    /// <summary>
    /// True means the step is done. OnSyncFreshStatus derives both of these fields from the
    /// inverted flag bits.
    /// </summary>
    public static bool isGreenBuyCleared = true;
    public static bool isGreenEquipCleared = true;

    /// <summary>
    /// Set by onRoleCreateResult and consumed once in OnLoginLastProtocol, so the register report
    /// goes out a single time per creation.
    /// </summary>
    private static bool justRegistered = false;
    /// <summary>
    /// Cleared in OnLoginLastProtocol after the login report; a new login report needs it set to
    /// true again.
    /// </summary>
    public static bool justLogined = false;

    /// <summary>
    /// Latest reward info from the server, cached before listeners are notified, so a UI that opens
    /// later can still read it.
    /// </summary>
    public static ScFightRewardInfo fightRewardInfo = null;
    public static ScScoreRewardInfo scoreRewardInfo = null;

    /// <summary>
    /// Absolute time on the Time.realtimeSinceStartup clock, in seconds, when the next online
    /// reward is due. It stays -1 until ScOnlineRewardInfo arrives.
    /// </summary>
    public static float nextOnlineRewardTime = -1;
    public static int nextOnlineRewardId = 0;
    /// <summary>
    /// Readonly and updated field by field through Sign. ranknum and roomnum at -1 (set by Reset)
    /// mean there is no baseline yet, so the next stat message sends no delta analytics.
    /// </summary>
    public static readonly ScFightStat fightStat = new ScFightStat();
    /// <summary>
    /// Updated in place by Response(ScDailyRewardInfo) and triggerDailyrewardGet. LoginDays and
    /// CheckShowAnnouce read accday and rewarded from it.
    /// </summary>
    public static readonly ScDailyRewardInfo scDailyRewardInfo = new ScDailyRewardInfo(0, 0);

    /// <summary>
    /// Filled field by field from the server message before the MonthcardPrize dialog is queued.
    /// </summary>
    public static readonly ScVipLoginReward LoginReward = new ScVipLoginReward(0, 0, 0);

    public static int DORSALIOTaskLevel = 5;
    /// <summary>
    /// Keyed by invitee role id. The full invite message rebuilds it, and an update message
    /// replaces or inserts a single entry.
    /// </summary>
    public static readonly Dictionary<int, DORSALIOInviteRoleInfo> DorsalioInvitees = new Dictionary<int, DORSALIOInviteRoleInfo>();

    public static UserInfo userInfo
    {
        get
        {
            return mUserInfo;
        }
    }

    public static string UserName
    {
        get
        {
            // Returns an empty name until user info has loaded.
            return mUserInfo.pro != null ? mUserInfo.pro.name : string.Empty;
        }
    }

    /// <summary>
    /// Seconds since the role was created. Returns int.MaxValue when no property has loaded, which
    /// makes RechargeRewardRemainTime strongly negative.
    /// </summary>
    public static int LifeTime
    {
        get
        {
            if (userInfo.pro == null)
                return int.MaxValue;
            return (int)(DateTime.Now - CalendarUtil.timeToServer(userInfo.pro.createtime)).TotalSeconds;
        }
    }
    //定义为3天
    public static int RechargeRewardRemainTime
    {
        get
        {
            // 3 days in seconds (259200) minus LifeTime. For example, a role created 86400 seconds
            // ago has 172800 seconds left; the value goes negative after three days.
            return 3 * 24 * 3600 - LifeTime;
        }
    }

    /// <summary>
    /// Clears per-session state. The guide step returns to the sentinel and both clear flags become
    /// false, so IsInGreenMode reads true until the next fresh-status sync.
    /// </summary>
    public static void Reset()
    {
        isAnnouceShowed = false;
        greenHandProgress = int.MaxValue;
        isGreenBuyCleared = false;
        isGreenEquipCleared = false;
        // With both values at -1, the first ScFightStat after a reset only copies data and does
        // not report kill deltas or a tier change.
        fightStat.roomnum = fightStat.ranknum = -1;

        PromoteLegend.Clear();
        headIcons.Clear();
    }

    public static int GetUserId()
    {
        return mUserInfo.id;
    }

    public static bool IsMember
    {
        get
        {
            // A member is any loaded role whose monthcard value is above zero.
            return mUserInfo.pro != null && mUserInfo.pro.monthcard > 0;
        }
    }

    public static void KeepAlive(com.syvanex.common.KeepAlive alive)
    {
        // Answers with a newly built KeepAlive message; nothing in the incoming one is read.
        GsServer.Instance.Send(new com.syvanex.common.KeepAlive());
    }

    /// <summary>
    /// Needs user info loaded, because pro is dereferenced without a check. Listeners get the new
    /// icon id after the property is updated.
    /// </summary>
    public static void SwitchIcon(int iconId)
    {
        userInfo.pro.iconid = iconId;
        if (userIconChanged != null)
            userIconChanged(iconId);
    }

    /// <summary>
    /// Runs after login finishes. It binds the role for the platform, reports register and login
    /// once each based on the pending flags, starts voice chat and restores the blacklist kept on
    /// the device.
    /// </summary>
    public static void OnLoginLastProtocol()
    {
        ThirdPartyDelegate.Instance.BindRole(UserManager.GetUserId(), GsServer.Instance.serverId);

        if (justRegistered)
        {
            justRegistered = false;
            IDK.onRegister(UserManager.GetUserId(), UserManager.userInfo.pro.name, GsServer.Instance.serverId);
        }
        if (justLogined)
        {
            justLogined = false;
            IDK.onLogin(GetUserId(), mUserInfo.pro.rank, GsServer.Instance.serverId);
        }

        GWPlugin.initVoiceChat(ThirdPartyDelegate.Instance.PlatForm, ThirdPartyDelegate.Instance.UserName, GsServer.Instance.serverId, GetUserId());

        // The blacklist key combines server id and role id, for example "black-3-1001". The false
        // argument is passed to every restored entry.
        List<int> blacks = LocalDB.instance.Get<string, List<int>>("black-" + GsServer.Instance.serverId + "-" + GetUserId());
        if (blacks != null)
        {
            foreach (int id in blacks)
            {
                TalkManager.Black(id, false);
            }
        }
    }

    public static void SynUserInfo(ScUserInfo info)
    {
        // Adds the current server name to the list of servers logged into on this device. The list
        // is saved only when the name is new or the list did not exist yet.
        List<string> loginedServers = LocalDB.instance.Get<string, List<string>>("loginedServers");
        if (loginedServers != null)
        {
            if (!loginedServers.Contains(GsServer.Instance.serverName))
            {
                loginedServers.Add(GsServer.Instance.serverName);
                LocalDB.instance.Save<string, List<string>>("loginedServers", loginedServers);
            }
        }
        else
        {
            loginedServers = new List<string>();
            loginedServers.Add(GsServer.Instance.serverName);
            LocalDB.instance.Save<string, List<string>>("loginedServers", loginedServers);
        }

        #region TalkingData最终版
        var talkingdataAccount = TDGAAccount.SetAccount(ThirdPartyDelegate.Instance.uin);
        talkingdataAccount.SetLevel(info.property.rank);
        talkingdataAccount.SetGameServer(GsServer.Instance.serverName);
        talkingdataAccount.SetAccountName(ThirdPartyDelegate.Instance.uin);
        #endregion


        // A level-up counts only when a previous property exists for the same role and its rank
        // was lower. For example, rank 4 followed by rank 5 gives true, while the first sync or a
        // role switch never counts.
        bool isLevelUp = mUserInfo.pro != null && info.roleid == mUserInfo.id && mUserInfo.pro.rank < info.property.rank;

        // Must come after the comparison above, since it replaces the old rank that the comparison
        // read.
        mUserInfo.pro = info.property;
        mUserInfo.id = info.roleid;

        // Raised on every sync, whether or not the rank changed.
        if (onUserInfoLoaded != null)
        {
            onUserInfoLoaded();
        }

        if (isLevelUp)
        {
            if (RankChange != null)
                RankChange();
            // Gacha deferral is checked before guide deferral. Returning here skips the analytics,
            // the LevelUp dialog and the unlock dialog for this sync; CheckLevelUp later queues
            // only the LevelUp dialog.
            if (ActivityManager.GachaRequesting)
            {
                LevelUpInGacha = true;
                return;
            }
            LevelUpInGacha = false;
            if (GreenHandWizzard.instance != null && GreenHandWizzard.instance.isShow())
            {
                LevelUpInGreen = true;
                return;
            }
            LevelUpInGreen = false;
            Dictionary<string, object> pairs = new Dictionary<string, object>();
            pairs.Add("rank",mUserInfo.pro.rank.ToString());
            TalkingDataGA.OnEvent("levelUp", pairs);
            IDK.onLevelup(info.roleid, info.property.rank);
            // The LevelUp dialog is queued only outside green mode, meaning once the equip step
            // has been cleared.
            if(!IsInGreenMode)
            {
                var dialog = DialogMgr.queueDialog("LevelUp") as LevelUpDialog;
                if (dialog != null)
                    dialog.SetData(mUserInfo.pro.rank);
            }

            // Collects shop items whose unlockLevel equals the new rank exactly. A jump of several
            // ranks in one sync therefore lists only the items for the final rank.
            var unlockDialog = DialogMgr.Get("UnlockItem") as UnLockItem;
            if (unlockDialog != null)
            {
                LinkedList<int> shops = new LinkedList<int>();
                foreach (Shop shop in GameData.instance.shopItems.Values)
                {
                    if (shop.unlockLevel == mUserInfo.pro.rank)
                        shops.AddLast(shop.itemId);
                }
                if (shops.Count > 0)
                {
                    // The dialog instance was fetched with Get before it was queued. Each matching
                    // id is passed to it in turn through SetData.
                    DialogMgr.queueDialog("UnlockItem");
                    foreach (int id in shops)
                    {
                        unlockDialog.SetData(id);
                    }
                }
            }
        }
    }

    public static void CheckLevelUp()
    {
        // Shows the level-up that was held back by gacha or the guide. Both flags are cleared
        // first, so a second call does nothing.
        if (LevelUpInGacha || LevelUpInGreen)
        {
            LevelUpInGacha = LevelUpInGreen = false;
            var LevelUpDialog = DialogMgr.queueDialog("LevelUp") as LevelUpDialog;
                if(LevelUpDialog != null)
                    LevelUpDialog.SetData(mUserInfo.pro.rank);
        }
    }

    /// <summary>
    /// True once SynUserInfo has stored a property record.
    /// </summary>
    public static bool isUserInfoLoaded { get { return mUserInfo.pro != null; } }

    public static event Action onUserInfoLoaded;
    public static event Action<int,int,int> onAccountChange;
    public static event Action onSynAccount;
    public static event Action<int> userIconChanged;
    public static event Action UserNameChanged;
    public static event Action RankChange;

    static UserManager()
    {
        // After a scene reload, onSynAccount listeners are raised so the new scene can refresh the
        // balances it shows.
        WindowMgr.onSceneReload += OnSceneReload;
    }

    private static void OnSceneReload()
    {
        if (onSynAccount != null)
            onSynAccount();
    }

    public static bool isOwner(int roleid)
    {
        return UserManager.mUserInfo.id == roleid;
    }

    public static void SynAccount(ScAcountSync account)
    {
        // All three balances are replaced before any listener runs, so listeners see a consistent
        // set.
        mUserInfo.gold = account.gold;
        mUserInfo.money = account.money;
        mUserInfo.diamond = account.diamond;

        UpdateAccount();
    }

    public static void UpdateAccount()
    {
        // Argument order is money, gold, diamond. onSynAccount is raised only when onAccountChange
        // has no subscribers.
        if (onAccountChange != null)
            onAccountChange(mUserInfo.money, mUserInfo.gold, mUserInfo.diamond);
        else if (onSynAccount != null)
            onSynAccount();
    }
    public static bool isGreenFightFinished
    {
        get { return _isGreenFightFinished; }
        set
        {
            // Assigning the current value does nothing, so no event fires and no upload is sent.
            if (_isGreenFightFinished == value) return;
            _isGreenFightFinished = value;
            if (refreshGreenFightStatus != null)
                refreshGreenFightStatus();
            if (_isGreenFightFinished)
            {
                int passed = isGreenFightFinished ? GreenModePassedFlag : 0;
                // Sends the stored step with the passed bit set, but without the buy and equip
                // bits. For example, step 14 gives 14 | 2048 = 2062.
                GsServer.Instance.Send(new CsFreshmanProgress(greenHandProgress| passed));
              
            }
        }
    }

    public static void CheckTriggerEquip()
    {
        // Triggers guide step 18 while the equip step is pending. This call needs
        // GreenHandWizzard.instance to exist.
        if (!isGreenEquipCleared)
        {
            GreenHandWizzard.instance.Trigger(18);
        }
    }
    //在welcom模式中，返回false代表，代表购买成功，直接把提示框关掉
    public static bool UploadFreshStatus(int progress = maxNewhandProgress)
    {
        // The step is stored before the switch, so unknown steps are recorded locally even though
        // they are not uploaded.
        greenHandProgress = progress;

        if(progress == 27)
            GsServer.Instance.Send(new CsFreshmanResult(2));
        // Only steps 18, 23 and 14 reach the upload below. Every other value returns true right
        // away, with nothing sent apart from the step-27 result.
        switch (progress)
        {
            case 18:            // 购买强制完成
                // When the buy step is already cleared, the method returns true and uploads
                // nothing.
                if (isGreenBuyCleared)
                {
                    // 可能玩家已经在welcome中购买过了.            // buying is ok.
                    return true;
                }
                ActivityManager.GachaTypeing = GachaType.Mid;
                // A locally built gacha result with one entry and status 0 is fed to
                // ActivityManager as if the server had sent it. This runs the purchase flow before
                // the buy step is marked cleared.
                var result = new ScGachaResult();
                result.gachas.Add(99999);
                result.status.Add(0);
                ActivityManager.Response(result);
                isGreenBuyCleared = true;
                break;
            case 23:            // 强制装备准备火箭筒
                isGreenEquipCleared = true;
                break;
            case maxNewhandProgress:
                break;
            default:
                return true;
        }
        // Packs the flags in the inverted form that OnSyncFreshStatus reads. For example, fight
        // not passed, buy cleared, equip pending and step 14 give 0 | 0 | 512 = 512, then flag =
        // 512 | 14 = 526.
        int enableFlag = (isGreenFightFinished ? GreenModePassedFlag : 0)
            | (isGreenBuyCleared ? 0 : GreenBuyClearedFlag)
            | (isGreenEquipCleared ? 0 : GreenEquipClearedFlag);

        // The step is capped at 14, so step 23 (with equip now cleared and buy cleared) uploads as
        // 14.
        int flag = enableFlag | (progress < maxNewhandProgress ? progress : maxNewhandProgress);
        GsServer.Instance.Send(new CsFreshmanProgress(flag));
        // The analytics event logs the raw step, not the capped one.
        TalkingDataGA.OnEvent("freshAction", greenHandProgress.ToString());
        // Returns false only for step 18 when the purchase path above actually ran.
        return progress != 18;
    }

    public static bool IsWelcomModeFinished
    {
        // The upper bound excludes the int.MaxValue sentinel that stands for a status not yet
        // synced.
        get { return greenHandProgress >= maxNewhandProgress && greenHandProgress < int.MaxValue; }
    }

    public static bool IsInGreenMode
    {
        // Green mode lasts until the equip step is cleared; the buy and fight flags play no part
        // here.
        get { return !isGreenEquipCleared; }
    }

    public static void OnSyncFreshStatus(int freshmanProgress)
    {
        // Decodes what UploadFreshStatus encodes. For example, 526 gives passed false, buy cleared
        // true (bit 1024 is zero), equip cleared false (bit 512 is set) and step 526 & 0xFF = 14.
        _isGreenFightFinished = (freshmanProgress & GreenModePassedFlag) != 0;
        isGreenBuyCleared = (freshmanProgress & GreenBuyClearedFlag) == 0;
        isGreenEquipCleared = (freshmanProgress & GreenEquipClearedFlag) == 0;
        greenHandProgress = freshmanProgress & 0xFF;
        // Once the fight is passed, the guider is marked done, and listeners hear about any step
        // still below 14. Otherwise the GuideBoardReward dialog is queued unless the step is
        // exactly 14.
        if (isGreenFightFinished)
        {
            AGreenGuider.Done();
            if (greenHandProgress < maxNewhandProgress && freshStatusChanged != null)
            {
                freshStatusChanged(greenHandProgress);
            }
        }
        else if(greenHandProgress != maxNewhandProgress)
            DialogMgr.queueDialog("GuideBoardReward");
        
        // Raised explicitly here, because the direct field write above bypasses the setter's
        // event.
        if (refreshGreenFightStatus != null)
            refreshGreenFightStatus();
        

        // Runs after the flags are decoded, so the guide trigger decision sees the synced state.
        TrytTriggerWeaponInstrument();


        //改变主界面音乐
        if (MainUIBGMusic.Instance != null)
        {
            // Picks musicResource while in green mode and greenMusic otherwise.
            MainUIBGMusic.Instance.Play(IsInGreenMode ? MainUIBGMusic.Instance.musicResource : MainUIBGMusic.Instance.greenMusic);
        }
    }

    /// <summary>
    /// Does nothing while the wizard is missing or showing, or before welcome mode is finished. A
    /// pending buy step takes priority (step 15), then a pending equip step (step 20). Both need
    /// MainUI to run the coroutine.
    /// </summary>
    public static void TrytTriggerWeaponInstrument()
    {
        if (GreenHandWizzard.instance == null)
        {
            return;
        }
        if (GreenHandWizzard.instance.isShow())
        {
            return;
        }
        if (!IsWelcomModeFinished)
        {
            return;
        }

        if (!isGreenBuyCleared && MainUI.mainUI != null)
        {
            MainUI.mainUI.StartCoroutine(TriggerGreenHandInNextFrame(15));
            return;
        }
        if (isGreenEquipCleared || MainUI.mainUI == null) return;
        MainUI.mainUI.StartCoroutine(TriggerGreenHandInNextFrame(20));
    }

    private static IEnumerator TriggerGreenHandInNextFrame(int step)
    {
        // Waits one frame so the trigger runs after the current frame's UI work.
        yield return 0;
        GreenHandWizzard.instance.Trigger(step);
    }

    public static void FirstShopping(ScFirstShopping shopping)
    {
        // Shows notice 28; the message payload is not read.
        Callboard.Show(28);
    }

    public static void ErrorType(com.syvanex.user.ErrorType type)
    {
        // Shows the enum value's name as raw text.
        Callboard.Show("ErrorType: " + type);
    }

    public static Dictionary<int, int> GetMedals()
    {
        // Returns the dictionary held by the property record itself, and it requires user info
        // loaded.
        return userInfo.pro.medals;
    }

    /// <summary>
    /// Sums the counts of all medals. For example, {7: 2, 9: 3} gives 5.
    /// </summary>
    public static int GetMetalCount()
    {
        int total = 0;
        foreach (KeyValuePair<int, int> medal in userInfo.pro.medals)
        {
            total += medal.Value;
        }
        return total;
    }


    public static int GetExp()
    {
        return userInfo.pro.exp;
    }

    public static int GetGem()
    {
        // The gem balance is stored in the gold field.
        return userInfo.gold;
    }

    public static int GetMoney()
    {
        return userInfo.money;
    }

    public static int GetHornor()
    {
        // The honor balance is stored in the diamond field.
        return userInfo.diamond;
    }

    /// <summary>
    /// The currency is chosen through ItemHelper in this order: blood gem, gem, virtual. The total
    /// is rounded up, so gem 15 with count 1.5 gives 22.5, which becomes 23. A gem purchase while
    /// the guide wizard shows fails silently, and an item of no known kind returns false.
    /// </summary>
    public static bool CanBuy(Shop shop, float count = 1)
    {
        if (ItemHelper.isBloodGem(shop))
        {
            if (mUserInfo.diamond >= Mathf.CeilToInt(shop.bloodGem * count))
                return true;

            Callboard.Show(29);
            return false;
        }
        else if (ItemHelper.isGem(shop))
        {
            if (GreenHandWizzard.instance != null && GreenHandWizzard.instance.isShow())
            {
                return false;
            }

            if (mUserInfo.gold >= Mathf.CeilToInt(shop.gem * count))
            {
                return true;
            }
            RechargeManager.ShowRechargeWindow(false);
            return false;
        }
        else if (ItemHelper.isVirtual(shop))
        {
            if (mUserInfo.money >= Mathf.CeilToInt(shop.gold * count))
            {
                return true;
            }

            Callboard.Show(31);
            return false;
    }
        return false;
}

    /// <summary>
    /// Returns the amount to charge, or -1. The currency is chosen from the first non-zero price
    /// field rather than through ItemHelper. On renewal, a positive renewal price lower than the
    /// total replaces it; for example, gem 100 × 3 = 300 with renewal 250 charges 250.
    /// </summary>
    public static int CanBuy(Shop shop, float count, bool renew)
    {
        if (shop.bloodGem > 0)
        {
            int priceTotal = Mathf.CeilToInt(shop.bloodGem * count);
            if (renew && 0 < shop.renewal && shop.renewal < priceTotal)
                priceTotal = shop.renewal;

            if (mUserInfo.diamond >= priceTotal)
                return priceTotal;

            Callboard.Show(29);
            return -1;
        }
        else if (shop.gem > 0)
        {
            if (GreenHandWizzard.instance != null && GreenHandWizzard.instance.isShow())
            {
                return -1;
            }

            int priceTotal = Mathf.CeilToInt(shop.gem * count);
            if (renew && 0 < shop.renewal && shop.renewal < priceTotal)
                priceTotal = shop.renewal;

            if (mUserInfo.gold >= priceTotal)
                return priceTotal;

            RechargeManager.ShowRechargeWindow(false);
            return -1;
        }
        else if (shop.gold > 0)
        {
            int priceTotal = Mathf.CeilToInt(shop.gold * count);
            if (renew && 0 < shop.renewal && shop.renewal < priceTotal)
                priceTotal = shop.renewal;

            if (mUserInfo.money >= priceTotal)
                return priceTotal;

            Callboard.Show(31);
            return -1;
        }
        return -1;
    }

    public static bool CanBuy(Price price, uint times = 1)
    {
        // The times value multiplies each price inside IsEnough.
        return IsEnough(times, price.gem, price.bloodGem, price.gold);
    }

    public static bool CanBuy(LotteryPrice lottery)
    {
        // Lottery prices are always checked against the gem balance.
        if (mUserInfo.gold >= lottery.price)
            return true;

        Callboard.Show(30);
        return false;
    }

    /// <summary>
    /// Priority is blood gem, then gem, then gold. int multiplied by uint is computed as long, so
    /// large products cannot wrap. When every price is zero, the check reduces to money &gt;= 0.
    /// </summary>
    private static bool IsEnough(uint times, int gem, int bloodGem, int gold)
    {
        if (bloodGem > 0)
        {
            if (mUserInfo.diamond >= bloodGem * times)
                return true;

            Callboard.Show(29);
            return false;
        }
        else if (gem > 0)
        {
            if (mUserInfo.gold >= gem * times)
                return true;

            Callboard.Show(30);
            return false;
        }
        else if (mUserInfo.money >= (gold * times))
            return true;

        Callboard.Show(31);
        return false;
    }

    public static bool CanBuy(SeekWeaponGroup group)
    {
        // A month-card requirement overrides every price: the player must hold the card in the
        // depot.
        if (group.monthCard.Count > 0)
        {
            if (DepotManager.Contains(group.monthCard))
                return true;

            Callboard.Show(794);
            return false;
        }

        // Argument order maps diamondPrice to the gem check (the gold balance) and honorPrice to
        // the blood-gem check (the diamond balance).
        return IsEnough(1, group.diamondPrice, group.honorPrice, group.goldPrice);
    }

    public static bool CanBuy(Researcher researcher, bool diamondCost = false)
    {
        // On a diamond shortfall, notice 99 is shown and the check falls through to the money
        // cost, so two notices can appear in one call.
        if (diamondCost)
        {
            if (mUserInfo.diamond >= researcher.activeCost)
            {
                Callboard.Show(96);
                return true;
            }
            Callboard.Show(99);
        }
	    
        if (mUserInfo.money >= researcher.cost)
            return true;

        Callboard.Show(93);

        return false;
    }

    public static bool CanBuy(Part part)
    {
        // A zero price means the part cannot be bought; it is not treated as free.
        if (part.price == 0)
        {
            Callboard.Show(101);
            return false;
        }

        if (mUserInfo.gold >= part.price)
            return true;

        RechargeManager.ShowRechargeWindow(false);
        return false;
    }

    public static bool CanBuy(com.syvanex.data.Role role)
    {
        if (role.bloodGem > 0)
        {
            if (mUserInfo.diamond >= role.bloodGem)
                return true;

            Callboard.Show(29);
            return false;
        }
        else if (role.gem > 0)
        {
            if (mUserInfo.gold >= role.gem)
                return true;

            RechargeManager.ShowRechargeWindow(false);
            return false;
        }
        else if (role.gold > 0)
        {
            if (mUserInfo.money >= role.gold)
                return true;

            Callboard.Show(31);
            return false;
        }
        // A role with no positive price in any currency is treated as free.
        return true;
    }

    public static bool CanBuy(Gift gift)
    {
        // Gift prices are checked against the gem balance, and a shortfall opens the recharge
        // window instead of a notice.
        if (mUserInfo.gold >= gift.price)
            return true;

        RechargeManager.ShowRechargeWindow(false);
        return false;
    }

	public static bool CanBuy(VIPGift gift)
    {
		// Same rule as the int overload below: the gem balance must cover the price, otherwise
		// notice 30 is shown.
		if (mUserInfo.gold < gift.gem)
		{
			Callboard.Show(30);
			return false;
		}

		return true;
	}
	
	public static bool CanBuy(int gemPrice)
	{
		if (mUserInfo.gold < gemPrice)
		{
			Callboard.Show(30);
			return false;
		}
		return true;
	}
	
    public static bool CanRepair(int need)
    {
	    // Repair costs are paid from money, and a shortfall shows notice 31.
	    if (mUserInfo.money >= need)
		    return true;
	    Callboard.Show(31);
	    return false;
    }

    /// <summary>
    /// Counts medals by level type. Entries whose level is not gold, silver or tong add nothing.
    /// </summary>
    public static MetalCount GetMetalCount(Dictionary<int, int> medals)
    {
        MetalCount count = new MetalCount();

        foreach (KeyValuePair<int, int> pair in medals)
        {
            Medal medal = CsRankMgr.instance.getMedal(pair.Key);
            switch (medal.levelType)
            {
                case (int)MetalLevel.Gold:
                    count.gold += pair.Value;
                    break;

                case (int)MetalLevel.Silver:
                    count.silver += pair.Value;
                    break;

                case (int)MetalLevel.Tong:
                    count.tong += pair.Value;
                    break;
            }
        }

        return count;
    }

    public static void triggerDailyrewardGet(ScDailyRewardRet reward)
    {
        // Marks the reward as claimed and increments accday together, so LoginDays stays the same.
        // For example, accday 4 unclaimed gives 5 days, and accday 5 claimed also gives 5.
        scDailyRewardInfo.rewarded = 1;
        scDailyRewardInfo.accday++;
        if (dailyrewardGet != null)
            dailyrewardGet(reward);
    }

    public static void BroadcastRollingMessage(string ret)
    {
        if (rollingMessageReceived != null)
            rollingMessageReceived(ret);
    }

    //奖励信息
    public static void Response(ScGetOnlineReward ret)
    {
        // Result 0 shows the reward and logs it; result 1 raises onOnlineRewardInfo again; any
        // other result is ignored.
        if(ret.result == 0)
        {
            var dialog = DialogMgr.queueDialog("GetPrize") as AccountRewardDialog;
            if (dialog != null)
            {
                dialog.SetData(new RewardMoney { honor = ret.bloodgem, gold = ret.gold, exp = ret.exp  });
            }

            TalkingDataGA.OnEvent("onlineReward",
                new Dictionary<string, object>()
                {
                    {"gold", ret.gold.ToString()},
                    {"bloodgem", ret.bloodgem.ToString()},
                    {"gem", "0"},
                    {"exp", ret.exp.ToString()}
                });

        }
        else if (ret.result == 1)
        {
            if (onOnlineRewardInfo != null)
            {
                onOnlineRewardInfo();
            }
        }
    }

    //排行榜奖励
    public static void Response(ScChartReward ret)
    {
        // Unlike the online reward, this also carries gems but no experience.
        var dialog = DialogMgr.queueDialog("GetPrize") as AccountRewardDialog;
        if (dialog != null)
        {
            dialog.SetData(new RewardMoney { gem = ret.gem, honor = ret.bloodgem, gold = ret.gold });
        }

        TalkingDataGA.OnEvent("onlineReward",
            new Dictionary<string, object>()
                {
                    {"gold", ret.gold.ToString()},
                    {"bloodgem", ret.bloodgem.ToString()},
                    {"gem", ret.gem.ToString()},
                    {"exp", "0"}
                });
    }

    //排行奖励信息
    public static void Response(ScGetScoreReward ret)
    {
        // Only gold and blood gem are shown; the analytics gem and exp entries are fixed at zero.
        var dialog = DialogMgr.queueDialog("GetPrize") as AccountRewardDialog;
        if (dialog != null)
        {
            dialog.SetData(new RewardMoney { honor = ret.bloodgem, gold = ret.gold});
        }
        TalkingDataGA.OnEvent("scoreReward",
              new Dictionary<string, object>()
                {
                    {"gold", ret.gold.ToString()},
                    {"bloodgem", ret.bloodgem.ToString()},
                    {"gem", "0"},
                    {"exp", "0"}
                });

        
    }

    //战功宝箱领取结果
    public static void Response(ScGetFightReward ret)
    {
        var dialog = DialogMgr.queueDialog("GetPrize") as AccountRewardDialog;
        if (dialog != null)
        {
            dialog.SetData(new RewardMoney { gem = ret.gem, honor = ret.bloodgem, gold = ret.gold });
        }
        TalkingDataGA.OnEvent("fightReward",
              new Dictionary<string, object>()
                {
                    {"gold", ret.gold.ToString()},
                    {"bloodgem", ret.bloodgem.ToString()},
                    {"gem", ret.gem.ToString()},
                    {"exp", "0"}
                });



    }

    public static void onRoleCreateResult(ScCreateRole ret)
    {
        // Only results 1 and 5 have notices. Listeners, the platform callback and the register
        // flag run for every result.
        switch (ret.result)
        {
            case 1:
                Callboard.Show(134);
                break;
            case 5:
                Callboard.Show(133);
                break;
        }

        if (createRoleResult != null)
        {
            createRoleResult(ret.result);
        }

        ThirdPartyDelegate.Instance.onRoleCreated();

        justRegistered = true;
    }

    public static void Response(com.syvanex.user.AddMedal medal)
    {
        TalkingDataGA.OnEvent("medal",
              new Dictionary<string, object>()
                {
                    {"medal", medal.medal.ToString()}
                });

        // The dialog receives only the medal id.
        var dialog = DialogMgr.queueDialog("GetMedal") as GetMedalDialog;
        if (dialog != null)
        {
            dialog.id = medal.medal;
        }
    }

    public static void Response(ScFightRewardInfo ret)
    {
        // Cached before notifying, so the cache is already current inside the handlers.
        fightRewardInfo = ret;
        if (onFightRewardInfo != null)
            onFightRewardInfo(ret);
    }

    public static void Response(ScScoreRewardInfo ret)
    {
        scoreRewardInfo = ret;
        if (onScoreRewardInfo != null)
            onScoreRewardInfo(ret);
    }

    public static event Action<ScFightRewardInfo> onFightRewardInfo;
    public static event Action<ScScoreRewardInfo> onScoreRewardInfo;

    /// <summary>
    /// The chart handlers below only forward server messages to their subscribers, and none of them
    /// caches anything.
    /// </summary>
    public static event Action<ScWeekKillChart> onScWeekKillChart;
    public static event Action<ScFriendWeekKillChart> onScFriendWeekKillChart;
    public static event Action<ScMyWeekKill> onScMyWeekKill;

    public static void Response(ScWeekKillChart core)
    {
        if (onScWeekKillChart != null)
            onScWeekKillChart(core);
    }
        
    public static void Response(ScFriendWeekKillChart core)
    {
        if (onScFriendWeekKillChart != null)
            onScFriendWeekKillChart(core);
    }
    
    public static void Response(ScMyWeekKill core)
    {
        if (onScMyWeekKill != null)
            onScMyWeekKill(core);
    }

    public static event Action<ScFriendRoleRankChart> onScFriendRoleRankChart;
    public static event Action<ScRoleRankChart> onScRoleRankChart;
    public static event Action<ScMyRoleRank> onScMyRoleRank;

    public static void Response(ScFriendRoleRankChart core)
    {
        if (onScFriendRoleRankChart != null)
            onScFriendRoleRankChart(core);
    }
        
    public static void Response(ScRoleRankChart core)
    {
        if (onScRoleRankChart != null)
            onScRoleRankChart(core);
    }
    
    public static void Response(ScMyRoleRank core)
    {
        if (onScMyRoleRank != null)
            onScMyRoleRank(core);
    }

    public static int GetRank()
    {
        // Returns rank 1 until user info has loaded.
        return mUserInfo.pro != null ? mUserInfo.pro.rank : 1;
    }

    public static event Action<ScFriendRoleMedalChart> onScFriendRoleMedalChart;
    public static event Action<ScRoleMedalChart> onScRoleMedalChart;
    public static event Action<ScMyRoleMedal> onScMyRoleMedal;

    public static void Response(ScFriendRoleMedalChart core)
    {
        if (onScFriendRoleMedalChart != null)
            onScFriendRoleMedalChart(core);
    }

    public static void Response(ScRoleMedalChart core)
    {
        if (onScRoleMedalChart != null)
            onScRoleMedalChart(core);
    }

    public static void Response(ScMyRoleMedal core)
    {
        if (onScMyRoleMedal != null)
            onScMyRoleMedal(core);
    }

    public static void Response(ScOnlineRewardInfo info)
    {
        // Converts a remaining time into an absolute due time. For example, realtimeSinceStartup
        // 120.5 plus remaintime 300 gives 420.5.
        nextOnlineRewardTime = Time.realtimeSinceStartup + info.remaintime;
        nextOnlineRewardId = info.rewardid;

        if (onOnlineRewardInfo != null)
            onOnlineRewardInfo();
    }

    public static int RankPoint
    {
        get
        {
            // Since fightStat is readonly and built at startup, this always reads the copied
            // rankpoint.
            return fightStat != null ? fightStat.rankpoint : 0;
        }
    }

    public static void Response(ScFightStat stat)
    {
        // Deltas are reported only when a real baseline exists. The tier check runs only when rank
        // points rose; otherwise isUpTier keeps its previous value.
        if (fightStat != null && fightStat.ranknum != -1 && fightStat.roomnum != -1)
        {
            TalkingDataGA.OnEvent("fightStats",
                 new Dictionary<string, object>()
                {
                    {"killNum", (stat.killnum - fightStat.killnum).ToString()},
                    {"headShot", (stat.headshots - fightStat.headshots).ToString()}
                });
            if (fightStat.rankpoint < stat.rankpoint)
            {
                Tier tier_pre = GameData.instance.GetTierByScore(fightStat.rankpoint);
                Tier tier_post = GameData.instance.GetTierByScore(stat.rankpoint);
                isUpTier = tier_post.id > tier_pre.id;
            }
        }
        // Copies the new values into the shared instance only after the deltas above have been
        // computed against the old ones.
        Sign(fightStat, stat);

        if (onFightStat != null)
            onFightStat(stat);
    }
    public static int LoginDays
    {
        get
        {
            // Adds today when today's reward is still unclaimed. For example, accday 3 with
            // rewarded 0 gives 4.
            return scDailyRewardInfo.accday + (scDailyRewardInfo.rewarded != 0 ? 0 : 1);
        }
    }

    public static event Action<ScFightStat> onFightStat;
    public static event Action onOnlineRewardInfo;

    public static void Response(ScDailyRewardInfo dailyRewardInfo)
    {
        scDailyRewardInfo.accday = dailyRewardInfo.accday;
        scDailyRewardInfo.rewarded = dailyRewardInfo.rewarded;
        // For example, accday 31 with rewarded 1 gives 31 days, above 30, so accday becomes 1 and
        // dailyType becomes 1. accday 30 with rewarded 0 also gives 31, so accday becomes 0.
        if (LoginDays > MinHighLineLevel)
        {
            scDailyRewardInfo.accday -= MinHighLineLevel;
            GameData.dailyType = 1;
        }
        else
        {
            GameData.dailyType = 0;
        }

        CheckShowAnnouce();
    }

    public static void CheckShowAnnouce()
    {
        // Waits for a real guide status and for the wizard to be hidden. Since this is also called
        // after daily info arrives, whichever condition is met last opens the dialogs.
        if (greenHandProgress == int.MaxValue || scDailyRewardInfo == null || GreenHandWizzard.instance != null && GreenHandWizzard.instance.isShow())
            return;
        // Shown at most once until Reset clears isAnnouceShowed, and only outside green mode.
        // DailyPrizes is added only when today is unclaimed.
        if (!IsInGreenMode && !isAnnouceShowed)
        {
            isAnnouceShowed = true;
            DialogMgr.queueDialog( "Annoncement");
            if(scDailyRewardInfo.rewarded == 0)
                DialogMgr.queueDialog("DailyPrizes");
        }
    }

    public static void Response(ScVipLoginReward loginReward)
    {
        LoginReward.addgem = loginReward.addgem;
        LoginReward.addhonor = loginReward.addhonor;
        LoginReward.researchpoint = loginReward.researchpoint;
        DialogMgr.queueDialog("MonthcardPrize");
    }

    public static void Response(ScChangeName changed)
    {
        // Result 0 renames the player and notifies listeners. Results 1 to 3 show notices, and
        // other results are ignored.
        switch (changed.result)
        {
            case 0:
                if(userInfo.pro!=null)
                    userInfo.pro.name = changed.rolename;
                if (UserNameChanged != null)
                    UserNameChanged();
                break;

            case 1:
                Callboard.Show(413, changed.rolename);
                break;

            case 2:
                Callboard.Show(395);
                break;

            case 3:
                Callboard.Show(30);
                break;
        }
    }

    public static void Response(ScMedalBrd brd)
    {
        // The message is built only when someone listens. It uses the weapon group's note, or the
        // generic weapon text when the group is missing, plus the level text at 11000 plus the
        // level type.
        if (rollingMessageReceived != null)
        {
            var medal = CsRankMgr.instance.getMedal(brd.medalid);
            if (medal != null)
            {
                var big = GameData.instance.getEquipGroup(medal.weaponSubType);
                var littleWeapon = big != null ? big.note : TextPool.GetConcept((int)Concept.WEAPON);
                var level = TextPool.GetConcept(11000 + medal.levelType);
                var brdMsg = TextPool.Get(10004, brd.rolename, littleWeapon, level, medal.name);
                rollingMessageReceived(brdMsg);
            }
        }
    }

    public static void Response(ScGunTransformBrd transformBrd)
    {
        if (rollingMessageReceived != null)
        {
            // Nothing is broadcast when the gun id is unknown.
            var gun = GameData.instance.getItem(transformBrd.gunid);
            if (gun != null)
            {
                var brdMsg = TextPool.Get(10005, transformBrd.rolename, gun.star, gun.name);
                rollingMessageReceived(brdMsg);
            }
        }
    }

    public static void Response(ScBuyGiftBrd brd)
    {
        if (rollingMessageReceived != null)
        {
            var gift = GameData.instance.GetGift(brd.giftid);
            // The broadcast text uses the gift's price.
            var brdMsg = TextPool.Get(10006, brd.rolename, gift.price);
            rollingMessageReceived(brdMsg);
        }
    }

    public static event Action<ScFriendRolePointChart> FriendRolePointChart;

    public static void Response(ScFriendRolePointChart core)
    {
        if (FriendRolePointChart != null)
            FriendRolePointChart(core);
    }

    public static event Action<ScRolePointChart> RolePointChart;

    public static void Response(ScRolePointChart core)
    {
        if (RolePointChart != null)
            RolePointChart(core);
    }

    public static event Action<ScMyRolePoint> MyRolePoint;

    public static void Response(ScMyRolePoint core)
    {
        if (MyRolePoint != null)
            MyRolePoint(core);
    }


    public static event Action<ScFriendRoleResearchChart> FriendRoleResearchChart;

    public static void Response(ScFriendRoleResearchChart core)
    {
        if (FriendRoleResearchChart != null)
            FriendRoleResearchChart(core);
    }

    public static event Action<ScRoleResearchChart> RoleResearchChart;

    public static void Response(ScRoleResearchChart core)
    {
        if (RoleResearchChart != null)
            RoleResearchChart(core);
    }

    public static event Action<ScMyRoleResearch> MyRoleResearch;

    public static void Response(ScMyRoleResearch core)
    {
        if (MyRoleResearch != null)
            MyRoleResearch(core);
    }

    public static event Action<ScFriendRoleRaceChart> FriendRoleRaceChart;

    public static void Response(ScFriendRoleRaceChart core)
    {
        if (FriendRoleRaceChart != null)
            FriendRoleRaceChart(core);
    }

    public static event Action<ScRoleRaceChart> RoleRaceChart;

    public static void Response(ScRoleRaceChart core)
    {
        if (RoleRaceChart != null)
            RoleRaceChart(core);
    }

    public static event Action<ScMyRoleRace> MyRoleRace;

    public static void Response(ScMyRoleRace core)
    {
        if (MyRoleRace != null)
            MyRoleRace(core);
    }


    public static event Action<int, int> ChannelGiftCode;

    public static void Response(ScChannelGiftCode code)
    {
        // Listeners receive the raw result and card id before the notice is shown; results outside
        // 0 to 4 show no notice.
        if (ChannelGiftCode != null)
            ChannelGiftCode(code.result, code.cardid);

        switch (code.result)
        {
            case 0:
                Callboard.Show(441);            // Get card success
                break;
            case 1:
                Callboard.Show(442);            // Card not found
                break;
            case 2:
                Callboard.Show(439);            // Invalid card id
                break;
            case 3:
                Callboard.Show(443);            // Usage overflow
                break;
            case 4:
                Callboard.Show(509);            // Already get card package
                break;
        }
    }

    public static event Action<int> SetSex;

    public static void Response(ScSetSex set)
    {
        // Only forwards the value to listeners; nothing is stored here.
        if (SetSex != null)
            SetSex(set.sex);
    }

    public static int VipStatus
    {
        get
        {
            return RechargeData.vipLevelCurrent;
        }
    }

    public static bool ChampionLevel(int rank)
    {
        // False until user info has loaded.
        return mUserInfo.pro != null && mUserInfo.pro.championiconlevel == rank;
    }

    public static void OnReConnection()
    {
        // Zeroes every stat. Because ranknum and roomnum become 0 rather than -1, the next stat
        // message reports deltas against zero.
        Sign(fightStat, null);
    }

    public static void BroadcastGacha(int gachaId, string name)
    {
        // Names the role when the gacha grants one, otherwise the item. Nothing is broadcast when
        // the lookup fails.
        var gacha = GameData.instance.GetGacha(gachaId);
        if (gacha == null)
            return;
        if (gacha.roleId != 0)
        {
            var role = CsRoleMgr.instance.GetRoleById(gacha.roleId);
            if(role != null)
                BroadcastRollingMessage(TextPool.Get(610, name, role.name));
        }
        else
        {
            var item = GameData.instance.getItem(gacha.itemId);
            if (item != null)
                BroadcastRollingMessage(TextPool.Get(610, name, item.name));
        }
    }

    /// <summary>
    /// Copies field by field into des so that references to fightStat stay valid. A null source
    /// resets every field to zero.
    /// </summary>
    private static void Sign(ScFightStat des, ScFightStat src)
    {
        if (src == null)
        {
            des.killnum = des.headshots = des.ranknum = des.roomnum = 0;
            des.killrate = 0;
            des.weekkill = 0;
            des.rankwin = des.rankpoint = 0;
        }
        else
        {
            des.killnum = src.killnum;
            des.headshots = src.headshots;
            des.killrate = src.killrate;
            des.ranknum = src.ranknum;
            des.roomnum = src.roomnum;
            des.weekkill = src.weekkill;
            des.rankwin = src.rankwin;
            des.rankpoint = src.rankpoint;
        }
    }

    public static void Response(ScDORSALIOInvite invite)
    {
        // Rebuilt from scratch each time. Dictionary.Add throws if the message repeats a role id.
        DorsalioInvitees.Clear();
        foreach (var role in invite.invitees)
        {
            DorsalioInvitees.Add(role.roleid, role);
        }
        if (DORSALIOInviteChanged != null)
            DORSALIOInviteChanged();
    }

    public static void Response(ScDORSALIOInviteUpdate update)
    {
        // The indexer replaces an existing entry or inserts a new one.
        DorsalioInvitees[update.info.roleid] = update.info;
        if (DORSALIOInviteChanged != null)
            DORSALIOInviteChanged();
    }

    public static event Action DORSALIOInviteChanged;

    public static event Action QuickModeChanged;

    public static void QuickChange(int modeid)
    {
        // The mode id lives in UserPrompts; listeners are raised afterwards.
        UserPrompts.QuickMode = modeid;
        if (QuickModeChanged != null)
            QuickModeChanged();
    }

    public static QuickGame QuickMode
    {
        get
        {
            // Looked up again on every read, so it always follows UserPrompts.QuickMode.
            return GameData.instance.GetQuickGame(UserPrompts.QuickMode);
        }
    }

    /// <summary>
    /// Ids of owned head icons. A sync replaces the list, and Reset clears it.
    /// </summary>
    private static readonly List<int> headIcons = new List<int>();

    public static bool Contain(int iconid)
    {
        return headIcons.IndexOf(iconid) != -1;
    }

    public static void Response(ScHeadIconSync sync)
    {
        headIcons.Clear();
        headIcons.AddRange(sync.icons);
    }

    public static void Response(ScHeadIconAdd add)
    {
        // Ignores ids already held, so an add message never creates a duplicate.
        if (headIcons.IndexOf(add.iconid) != -1)
            return;
        headIcons.Add(add.iconid);
    }
}
