/*
 * Runs the end-of-PVE reward dialog. On enable it renders at once if the self fight detail is
 * present, or waits for it. RenderTask fills the wave, score, ranking and currency labels, then
 * works out the grade and renders the cards. Clicking a card sends a lottery request; on the
 * result a flop effect plays at the card, the card turns over at the effect's focus, and its
 * finish releases the click. While clickedCard is set, close, my score and other card clicks do
 * nothing, and OverTime frees it after 5 seconds if no result arrives.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using com.syvanex.data;
using com.syvanex.fight;
using UnityEngine;

public class PVERewardDialog : Dialog
{
    public const string Fail = "Failed_Back";
    public const string Bronze_Front = "Bronze_Front";
    public const string Bronze_Back = "Bronze_Back";
    public const string Silver_Front = "Silver_Front";
    public const string Silver_Back = "Silver_Back";
    public const string Golden_Front = "Golden_Front";
    public const string Golden_Back = "Golden_Back";
    public const string Red_Front = "Red_Front";
    public const string Red_Back = "Red_Back";

    /// <summary>
    /// Grade_Max is the lowest grade that opens the special card and Grade_Pass the lowest for
    /// normal cards; grade -1 means not yet computed.
    /// </summary>
    private const int Grade_Max = 4;
    private const int Grade_Pass = 1;

    public GameObject close;
    public GameObject myscore;
    public UILabel surplus;
    public PVECardItem card_ss;
    public PVECardItem[] cards;
    public FlopController[] flops;
    public PVERankItem[] ranks;

    public UILabel waves;
    public UILabel score;
    public UILabel gems;
    public UILabel honors;
    public UILabel golds;
    public UILabel points;
    public GameObject monthNote;
    public GameObject monthRewardObj;
    public UILabel monthRewardLbl;

    public GameObject lotteryNote;
    public ParticleSystem[] gradeFXs;

    private PVECardItem clickedCard;
    private FlopController clickedflop;
    private ParticleSystem gradeFX;
    private Coroutine overTime;

    /// <summary>
    /// -1 means no lottery result has arrived for the current click.
    /// </summary>
    private int clickRet = -1;
    private int grade = -1;
    /// <summary>
    /// Saved in DelayEffect so OnDimmerShow can restore the effect after shrinking it to zero.
    /// </summary>
    private Vector3 gradeScale;

    public override void Awake()
    {
        InitLoader();

        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(myscore).onClick += MyScore;
        UIEventListener.Get(card_ss.gameObject).onClick += OnSpecialCard;
        // Only the special card gets CardFinish; every clicked card is also released by
        // OnFlopFinish.
        card_ss.Finish = CardFinish;
        for (int i = 0; i < cards.Length; i++)
        {
            UIEventListener.Get(cards[i].gameObject).onClick += OnNormalCard;
        }
    }

    private void OnClose(GameObject go)
    {
        if (clickedCard != null)
        {
            return;
        }

        // With reward times left the reward is claimed, the dialog closes and a repair is offered;
        // with none the purchase prompt opens.
        if (FightManager.PveRewardTimes > 0)
        {
            GsServer.Instance.Send(new CsGetPveReward());
            DialogMgr.Hide(this);
            RepairListDialog.TryRepair();
        }
        else
        {
            GoBuyRewards();
        }
    }

    private void GoBuyRewards()
    {
        ConfirmBox box = (ConfirmBox)ModalMgr.Load("ConfirmBox");
        if (box != null)
        {
            box.Show(TextPool.Get(703, GameData.instance.PVEPriceAward.gem), null, 120, 121);
            box.Done = GoBuy;
        }
    }

    /// <summary>
    /// On Yes, more times are bought if affordable and refresh times remain, otherwise notice 800
    /// is shown. Any other answer claims the reward and closes the dialog.
    /// </summary>
    private void GoBuy(ConfirmBox.Style style)
    {
        if (style == ConfirmBox.Style.Yes)
        {
            if (UserManager.CanBuy(GameData.instance.PVEPriceAward))
            {
                if (FightManager.PveRefreshTimes > 0)
                {
                    GsServer.Instance.Send(new CsBuyPveRewardTimes());
                }
                else
                {
                    Callboard.Show(800);
                }
            }
        }
        else
        {
            GsServer.Instance.Send(new CsGetPveReward());
            DialogMgr.Hide(this);
        }
    }

    private void MyScore(GameObject go)
    {
        if (clickedCard != null)
        {
            return;
        }

        if (CurrentRoom.PVESelfFightDetail == null)
        {
            return;
        }

        ModalMgr.Load("PvEResult");
    }

    private void OnSpecialCard(GameObject go)
    {
        // Reward times are checked first, so a player with none is sent to buy even while a click
        // is pending.
        if (FightManager.PveRewardTimes < 1)
        {
            GoBuyRewards();
            return;
        }

        if (clickedCard != null)
        {
            return;
        }

        if (grade < 0)
        {
            return;
        }

        // The special card needs grade 4 or higher; grade 3, for example, shows notice 708.
        if (grade < Grade_Max)
        {
            Callboard.Show(708);
            return;
        }

        PVECardItem component = go.GetComponent<PVECardItem>();
        if (component != null && component.CanClick)
        {
            // Type 3 marks a special request and 1 a normal one; OnPveLotteryRewarded reads the
            // type back to pick a flop. The lock is taken only if the request is accepted.
            if (FightManager.RequestLotteryReward(3))
            {
                clickedCard = component;
                RestartOverTime();
            }
        }
    }

    private void OnNormalCard(GameObject go)
    {
        if (FightManager.PveRewardTimes < 1)
        {
            GoBuyRewards();
            return;
        }

        if (clickedCard != null)
        {
            return;
        }

        if (grade < 0)
        {
            return;
        }

        if (grade < Grade_Pass)
        {
            Callboard.Show(701);
            return;
        }

        // RenderCards sets two lottery times for a passing grade and none otherwise.
        if (FightManager.PveLotteryRewardTimes < 1)
        {
            Callboard.Show(702);
            return;
        }

        PVECardItem component = go.GetComponent<PVECardItem>();
        if (component != null && component.CanClick)
        {
            if (FightManager.RequestLotteryReward(1))
            {
                clickedCard = component;
                RestartOverTime();
            }
        }
    }

    private void CardFinish()
    {
        clickedCard = null;
        clickRet = -1;
    }

    private void RestartOverTime()
    {
        // An earlier click's timer would release this click's card.
        if (overTime != null)
        {
            StopCoroutine(overTime);
        }
        overTime = StartCoroutine(OverTime());
    }

    private IEnumerator OverTime(float time = 5f)
    {
        yield return new WaitForSeconds(time);
        // If a result did arrive, OnFlopFinish releases the click instead of this timer.
        if (clickRet == -1)
        {
            CardFinish();
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // State is reset and old lottery results cleared before the handlers are added, so no
        // result from an earlier opening is shown.
        grade = -1;
        clickRet = -1;
        clickedflop = null;
        clickedCard = null;
        FightManager.ClearLotteryReward();
        FightManager.PveRewardTimeChanged += OnPveRewardTimeChanged;
        FightManager.PveLotteryRewarded += OnPveLotteryRewarded;

        if (CurrentRoom.PVESelfFightDetail != null)
        {
            StartCoroutine(RenderTask());
        }
        else
        {
            // The detail may arrive later; OnSelfDetail then starts RenderTask.
            FightManager.onSelfFightDetail += OnSelfDetail;
        }

        BaseDimmer.dimmerShow += OnDimmerShow;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        grade = -1;
        clickRet = -1;
        clickedCard = null;
        // Clearing the room's PVE data makes the next opening wait for a fresh detail.
        CurrentRoom.PVEFightResult = null;
        CurrentRoom.PVESelfFightDetail = null;
        CurrentRoom.PVE_LevelId = -1;
        CurrentRoom.equipRepairCost.Clear();
        FightManager.onSelfFightDetail -= OnSelfDetail;
        FightManager.ClearLotteryReward();
        FightManager.PveRewardTimeChanged -= OnPveRewardTimeChanged;
        FightManager.PveLotteryRewarded -= OnPveLotteryRewarded;

        if (gradeFX != null)
        {
            gradeFX.Stop();
            gradeFX.Clear(true);
            gradeFX.gameObject.SetActive(false);
            gradeFX = null;
        }

        if (clickedflop != null)
        {
            clickedflop.Stop();
            clickedflop = null;
        }

        BaseDimmer.dimmerShow -= OnDimmerShow;
    }

    private void OnDimmerShow(bool show)
    {
        if (gradeFX != null)
        {
            if (show)
            {
                // While a dimmer shows, the grade effect is paused and hidden at zero scale; it
                // returns at the saved scale when the dimmer goes.
                gradeFX.Pause(true);
                gradeFX.transform.localScale = Vector3.zero;
            }
            else
            {
                gradeFX.transform.localScale = gradeScale;
                gradeFX.Play(true);
            }
        }
    }

    private void OnSelfDetail()
    {
        StartCoroutine(RenderTask());
    }

    private void OnPveRewardTimeChanged(int times)
    {
        surplus.text = TextPool.Get(680, times);
        ShowPrice();
    }

    private void OnPveLotteryRewarded(int ret)
    {
        // Results that arrive with no pending click are ignored.
        if (clickedCard == null)
        {
            return;
        }

        clickRet = ret;
        if (FightManager.PveLotteryRequestType == 3)
        {
            // The last flop belongs to the special card. Normal cards use index grade-1 clamped to
            // 0..Length-2; with 4 flops grade 1 gives 0, and grade 3 or 5 gives 2.
            clickedflop = flops[flops.Length - 1];
        }
        else
        {
            clickedflop = flops[Mathf.Clamp(grade - 1, 0, flops.Length - 2)];
        }
        clickedflop.Focus = OnFlopFocus;
        clickedflop.Finish = OnFlopFinish;
        clickedflop.Play(clickedCard.transform.localPosition);
        AudioTools.PlayAudio(118);
    }

    private void OnFlopFocus()
    {
        if (clickedCard != null)
        {
            // The card turns over at the flop's focus, and prices refresh because the counts may
            // have changed.
            clickedCard.TurnOver(clickRet);
        }

        ShowPrice();
    }

    private void ShowPrice()
    {
        // Prices show only for a passing grade with both kinds of times left. The label is free
        // while more than one lottery time remains: 2 shows free, 1 shows the gem price.
        bool show = grade > 0 && FightManager.PveRewardTimes > 0 && FightManager.PveLotteryRewardTimes > 0;
        bool free = FightManager.PveLotteryRewardTimes > 1;
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].ShowPrice(show, free);
        }
    }

    private void OnFlopFinish()
    {
        clickedCard = null;
        clickRet = -1;
        clickedflop.Stop();
        clickedflop = null;
    }

    private IEnumerator RenderTask()
    {
        // The surplus label and prices are refreshed before the detail is read.
        OnPveRewardTimeChanged(FightManager.PveRewardTimes);

        List<PVERankItemData> items = new List<PVERankItemData>();
        ScPVESelfFightDetail detail = CurrentRoom.PVESelfFightDetail;
        if (score != null)
        {
            // detail is not null here because RenderTask starts only once PVESelfFightDetail is
            // set.
            score.text = TextPool.Get(679, detail.sumscore);
        }

        ScPVEFightResult result = CurrentRoom.PVEFightResult;
        if (result != null)
        {
            if (waves != null)
            {
                waves.text = TextPool.Get(678, result.round);
            }

            foreach (KeyValuePair<int, int> s in result.scores)
            {
                BattleSidePlayer player = CurrentRoom.instance.getUserInfo(s.Key);
                if (player != null)
                {
                    items.Add(new PVERankItemData { name = player.playerInfo.prop.name, score = s.Value });
                }
            }
            // Compare orders by score from high to low, so scores 500 and 800 are listed 800
            // first.
            items.Sort(Compare);
        }
        else
        {
            if (waves != null)
            {
                waves.text = TextPool.Get(678, "NaN");
            }
            // Without a fight result, the ranking holds only the local player with the total score
            // and the wave label reads "NaN".
            items.Add(new PVERankItemData { name = UserManager.userInfo.pro.name, score = detail.sumscore });
        }

        int idx = 0;
        // Rows are filled up to ranks.Length, and any rows left over are hidden by Render(null).
        for (; idx < items.Count && idx < ranks.Length; idx++)
        {
            ranks[idx].Render(items[idx], idx + 1);
        }
        for (; idx < ranks.Length; idx++)
        {
            ranks[idx].Render(null);
        }

        bool hasmonth = ActivityManager.leftMonthCardTime() > 0;
        monthNote.SetActive(!hasmonth);
        monthRewardObj.SetActive(hasmonth);

        gems.text = Format(detail.exp, detail.vipexp);
        honors.text = Format(detail.bloodgem, detail.firstwinbloodgem);
        golds.text = Format(detail.money, detail.vipmoney);
        points.text = detail.researchpoint.ToString(CultureInfo.InvariantCulture);
        monthRewardLbl.text = detail.researchpointmonth.ToString(CultureInfo.InvariantCulture);

        ChallengeMode mode = GameData.instance.GetChallengeMode(CurrentRoom.PVE_LevelId);
        if (mode == null)
        {
            // Without a challenge mode, grade stays -1, cards are not rendered and card clicks
            // return early.
            yield break;
        }

        grade = GameData.instance.GetPVEGrade(mode, detail.sumscore);
        RenderCards();
        StartCoroutine(DelayEffect());
    }

    private void RenderCards()
    {
        string frontCard_ss = Fail;
        string frontCard = Fail;
        string backCard_ss = Fail;
        string backCard = Fail;

        // Grade 0 or below keeps the Fail faces and no lottery times. Grades 1 to 3 map to bronze,
        // silver and gold; 4 and up show gold plus the red special card, which keeps the Fail
        // faces below that.
        if (grade > 0)
        {
            lotteryNote.SetActive(false);
            FightManager.PveLotteryRewardTimes = 2;

            switch (grade)
            {
                case 1:
                    frontCard = Bronze_Front;
                    backCard = Bronze_Back;
                    break;
                case 2:
                    frontCard = Silver_Front;
                    backCard = Silver_Back;
                    break;
                case 3:
                    frontCard = Golden_Front;
                    backCard = Golden_Back;
                    break;
                default:
                    frontCard = Golden_Front;
                    backCard = Golden_Back;
                    frontCard_ss = Red_Front;
                    backCard_ss = Red_Back;
                    break;
            }
        }
        else
        {
            lotteryNote.SetActive(true);
            FightManager.PveLotteryRewardTimes = 0;
        }

        bool showPrice = grade > 0 && FightManager.PveRewardTimes > 0;
        StartCoroutine(card_ss.Render(loader, frontCard_ss, backCard_ss, showPrice));
        for (int i = 0; i < cards.Length; i++)
        {
            StartCoroutine(cards[i].Render(loader, frontCard, backCard, showPrice));
        }
    }

    private IEnumerator DelayEffect()
    {
        yield return new WaitForSeconds(0.5f);

        AudioTools.PlayAudio(115);
        // The effect starts half a second after rendering; grade is clamped into the array, so 0
        // or less uses the first effect.
        gradeFX = gradeFXs[Mathf.Clamp(grade, 0, gradeFXs.Length - 1)];
        gradeFX.gameObject.SetActive(true);
        gradeFX.Play();
        gradeScale = gradeFX.transform.localScale;
    }

    private static string Format(int val1, int val2)
    {
        if (val2 > 0)
        {
            // Format(100, 20) gives "100+[4040ff]20[-]", and Format(100, 0) gives "100".
            return string.Format("{0}+[4040ff]{1}[-]", val1, val2);
        }

        return val1.ToString(CultureInfo.InvariantCulture);
    }

    private static int Compare(PVERankItemData d1, PVERankItemData d2)
    {
        return d2.score - d1.score;
    }
}
