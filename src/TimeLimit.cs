/*
 * Warns about timed items that will soon run out and sends the player to where each can be bought
 * again. Collect fills the shared static itemids from the package. TryNotice runs only while
 * UserPrompts.TimeLimitNotices is zero, raises it, and queues the dialog when anything was found.
 * Once enabled, the dialog binds itemids to its list a frame later and clears the list on disable.
 * The buy button routes the selected item to the first match among cards, gem lotteries, lottery
 * exchanges and shops, falling back to the store window.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.item;
using UnityEngine;

public class TimeLimit : Dialog
{
    public GameObject close;

    public GameObject buy;

    public TimeLimitList list;

    public static readonly List<IntWraper> itemids = new List<IntWraper>();

    /// <summary>
    /// 收集限时物品
    /// </summary>
    public static List<IntWraper> Collect()
    {
        itemids.Clear();
        ICollection<com.syvanex.item.Item> items = DepotManager.packageItems.Values;
        foreach (com.syvanex.item.Item item in items)
        {
            com.syvanex.data.Item dbitem = GameData.instance.getItem(item.id);
            // Only items with a positive maxTime that GameData also lists as timed are checked.
            if (dbitem.maxTime > 0 && GameData.instance.IsTimeItem(item.id))
            {
                int left = ActivityManager.GetLeftTime(item.desttime);
                // Kept when the left time is under 3600 × 23 = 82800.
                if (left < 3600 * 23)
                {
                    itemids.Add(item.id);
                }
            }
        }
        return itemids;
    }

    public static void TryNotice()
    {
        if (UserPrompts.TimeLimitNotices > 0)
        {
            return;
        }
        // Counted before collecting, so an attempt that finds nothing still blocks later notices.
        UserPrompts.TimeLimitNotices++;
        Collect();
        if (itemids.Count > 0)
        {
            DialogMgr.queueDialog("TimeLimitItem", false);
        }
    }

    public override void Awake()
    {
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(buy).onClick += OnBuy;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(RenderTask());
    }

    public override void OnDisable()
    {
        base.OnDisable();
        itemids.Clear();
    }

    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
    }

    void OnBuy(GameObject go)
    {
        if (list.selectedItem != null)
        {
            IntWraper itemid = list.selectedItem.data;
            Card card = GameData.instance.GetCard(itemid);
            if (card != null)
            {
                WeekCardWindow window = (WeekCardWindow)WindowMgr.GetWindow("WeekCardWindow");
                window.selectCardId = card.id;
                WindowMgr.Show(window);
                DialogMgr.HideAndClear(this);
                return;
            }

            GemLottery lottery = GameData.instance.GetItemLottery(itemid);
            if (lottery != null)
            {
                WindowMgr.LoadWindow("RouletteWindow");
                DialogMgr.HideAndClear(this);
                return;
            }

            LotteryExchange exchange = GameData.instance.GetItemExchange(itemid);
            if (exchange != null)
            {
                WindowMgr.LoadWindow("RouletteWindow");
                // Unlike the other branches, this one clears the dialog queue and loads the
                // exchange dialog instead of hiding this one.
                DialogMgr.ClearQueue();
                DialogMgr.Load("ExchangeDialog");
                return;
            }

            Shop shop = GameData.instance.GetItemShop(itemid);
            if (shop != null)
            {
                StoreWindow window = (StoreWindow)WindowMgr.GetWindow("StoreWindow");
                window.SetSelectedState(GameData.instance.GetShopGroup(shop));
                WindowMgr.Show(window);
                DialogMgr.HideAndClear(this);
                return;
            }
        }
        // Reached when nothing is selected or when no card, lottery, exchange or shop matches.
        WindowMgr.LoadWindow("StoreWindow");
        DialogMgr.HideAndClear(this);
    }

    IEnumerator RenderTask()
    {
        // Waits one frame before binding the static list.
        yield return 0;
        list.SetDataSouce(itemids);
        StartCoroutine(list.RenderTask());
    }

}
