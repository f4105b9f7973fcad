/*
 * Three-reel slot window for choosing a hide and seek prop. Rendering disables the slot selectors,
 * renders the reels from HideSeek.PropIds, then tries to start. With no prop ids and enough funds,
 * it sends one paid refresh request and waits for PropNotify to re-render and start spinning.
 * Begin spins all the reels and runs a nine second countdown on the stop label, and the stop
 * button aborts the reels. When every reel reports Complete, the prop ids are cleared, and start
 * reappears only if no refresh was used.
 */
using System.Collections;
using UnityEngine;
using com.syvanex.data;

public class SeekTigerMachine : Window
{
    public UILabel title;
    public UIButton stop;
    public UILabel stop_label;
    public UIButton start;
    public UILabel price_start;
    public UISprite icon_start;
    public SeekTigerSlot slot_free;
    public SeekTigerSlot slot_gem;
    public SeekTigerSlot slot_member;

    /// <summary>
    /// requesting blocks repeated starts while a server reply is pending, and refreshed allows one
    /// paid refresh per enable.
    /// </summary>
    bool requesting;
    bool refreshed;
    /// <summary>
    /// The price is cached in a static, so it is fetched once and shared by all instances.
    /// </summary>
    static Price price;
    AudioArg turnAudio, stopAudio;
    int stopIndex;

    static Price PriceStart
    {
        get
        {
            if (price == null)
            {
                price =  GameData.instance.getPrice(22);
            }
            return price;
        }
    }

    public static void Show()
    {
        WindowMgr.LoadWindow("SeekTigerMachine");
    }

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(stop.gameObject).onClick += OnStop;
        UIEventListener.Get(start.gameObject).onClick += OnStart;
        slot_free.Selected = OnSlotFreeSelected;
        slot_gem.Selected = OnSlotGemSelected;
        slot_member.Selected = OnSlotMemberSelected;
        slot_free.Slow = slot_gem.Slow = slot_member.Slow = OnSlotSlow;
        slot_free.Complete = OnSlotCompleted;
        slot_gem.Complete = OnSlotCompleted;
        slot_member.Complete = OnSlotCompleted;
        slot_free.Index = 0;
        slot_gem.Index = 1;
        slot_member.Index = 2;

        start.gameObject.SetActive(false);
        stop.gameObject.SetActive(false);

        stop_label.text = TextPool.Get(796, string.Empty);

        GameData.SetIconPrice(icon_start, price_start, PriceStart, 1);

        turnAudio = AudioTools.FromAudio(127);
        stopAudio = AudioTools.FromAudio(126);
    }

    protected override IEnumerator RenderTask()
    {
        slot_gem.select.isEnabled = slot_member.select.isEnabled = slot_free.select.isEnabled = false;

        yield return StartCoroutine(SlotsRenderTask());

        OnStart(null);
    }

    protected IEnumerator SlotsRenderTask()
    {
        // With fewer than three ids, three random ids from 1 to 9 are appended so indexes 0 to 2
        // exist; integer Random.Range excludes the upper bound.
        if (HideSeek.PropIds.Count < 3)
        {
            HideSeek.PropIds.Add(UnityEngine.Random.Range(1, 10));
            HideSeek.PropIds.Add(UnityEngine.Random.Range(1, 10));
            HideSeek.PropIds.Add(UnityEngine.Random.Range(1, 10));
        }

        yield return StartCoroutine(slot_free.RenderTask(HideSeek.PropIds[0]));
        yield return StartCoroutine(slot_gem.RenderTask(HideSeek.PropIds[1]));
        yield return StartCoroutine(slot_member.RenderTask(HideSeek.PropIds[2]));
    }

    protected IEnumerator FreshRenderTask()
    {
        yield return StartCoroutine(SlotsRenderTask());
        Begin();
    }

    protected void OnEnable()
    {
        refreshed = false;
        requesting = false;

        stop_label.text = TextPool.Get(796, string.Empty);
        HideSeek.PropNotify += OnPropNotify;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        refreshed = false;
        requesting = false;
        start.gameObject.SetActive(false);
        stop.gameObject.SetActive(false);

        HideSeek.PropNotify -= OnPropNotify;
    }

    void OnStop(GameObject go)
    {
        // The && short-circuits, so a reel that refuses Abort leaves the later reels spinning and
        // the stop button visible.
        if (slot_free.Abort() && slot_gem.Abort() && slot_member.Abort())
        {
            stop.gameObject.SetActive(false);
            requesting = false;
        }
    }

    void OnStart(GameObject go)
    {
        if (requesting)
        {
            return;
        }

        // After the one refresh, further start presses only show a notice.
        if (refreshed)
        {
            Callboard.Show(757);
            return;
        }

        // An empty id list, as left after every reel completes, makes start send a refresh request
        // if the price can be afforded; otherwise nothing happens.
        if (HideSeek.PropIds.Count < 1)
        {
            if (UserManager.CanBuy(PriceStart, 1))
            {
                requesting = true;
                refreshed = true;
                RoomServer.Instance.Send(new com.syvanex.gclient.CsHideChoose(-1, -2));
            }
            return;
        }

        Begin();
    }

    void OnPropNotify()
    {
        StartCoroutine(FreshRenderTask());
    }

    void Begin()
    {
        // Spinning starts only when all three reels can turn; otherwise requesting keeps its
        // value.
        if (slot_free.CanTurning && slot_gem.CanTurning && slot_member.CanTurning)
        {
            requesting = false;
            start.gameObject.SetActive(false);
            stop.gameObject.SetActive(true);
            slot_free.Turnrable();
            slot_gem.Turnrable();
            slot_member.Turnrable();

            PlayAudio(turnAudio, true);

            StartCoroutine(StopTask(9));
        }
    }

    IEnumerator StopTask(int sec)
    {
        // Each countdown takes a new ticket. An older countdown sees stopIndex change and exits
        // without touching the label, so a restart never leaves two countdowns writing to it.
        int tmpIndex = ++stopIndex;
        while (tmpIndex == stopIndex && sec > 0)
        {
            stop_label.text = TextPool.Get(796, sec);
            yield return new UnityEngine.WaitForSeconds(1);
            sec--;
        }
        if (tmpIndex == stopIndex)
        {
            stop_label.text = TextPool.Get(796, string.Empty);
        }
    }

    void OnSlotFreeSelected()
    {
        Commander.SeekChoose(-1, 0);
    }

    void OnSlotGemSelected()
    {
        Commander.SeekChoose(-1, 1);
    }

    void OnSlotMemberSelected()
    {
        // The member reel's choice needs a specific depot item; without it, a notice is shown and
        // nothing is sent.
        if (!DepotManager.Contains(1005))
        {
            Callboard.Show(758);
            return;
        }
        Commander.SeekChoose(-1, 2);
    }

    void OnSlotSlow(SeekTigerSlot slot, int index)
    {
        // The stop sound plays once all three reels are past Start, and the stop button is then
        // hidden.
        if (slot_free.state > SeekTigerSlot.State.Start && slot_gem.state > SeekTigerSlot.State.Start && slot_member.state > SeekTigerSlot.State.Start)
        {
            PlayAudio(stopAudio, false);
            stop.gameObject.SetActive(false);
        }
    }

    void OnSlotCompleted(SeekTigerSlot slot, int index)
    {
        if (slot_free.state == SeekTigerSlot.State.Complete &&
            slot_gem.state == SeekTigerSlot.State.Complete &&
            slot_member.state == SeekTigerSlot.State.Complete)
        {
            start.gameObject.SetActive(!refreshed);
            stop.gameObject.SetActive(false);

            HideSeek.PropIds.Clear();
        }
    }

    void PlayAudio(AudioArg audioArg, bool loop)
    {
        if (audioArg != null)
        {
            AudioManager.PlayAudio(gameObject, audioArg.clip, loop, audioArg.volume);
        }
    }
}
