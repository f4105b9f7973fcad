/*
 * Holds recharge packages, honor exchange offers and shop discounts, and turns server replies and
 * player choices into purchases. The static constructor builds the package tables from config, and
 * cash-list replies may later overwrite them in place. Discount replies maintain saleitems, which
 * the rate, sale and sort methods read. A purchase sends a request through Recharge; an order-info
 * or raw Octets reply then reaches TriggerBuy, which looks up the price and hands the order to the
 * platform delegate.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.io;
using com.syvanex.shop;

public static class RechargeManager {
    /// <summary>
    /// Plain delegate field, not an event; it is raised after rechargeGems is replaced or updated
    /// from a server cash list.
    /// </summary>
    public static System.Action rechargeInfoChanged;

    public static RechargeInfo[] rechargeGems;
    public static RechargeInfo[] rechargeHonor;
    /// <summary>
    /// Discount entries keyed by shop item id; only the discount Response handlers change them
    /// after construction.
    /// </summary>
    private static readonly Dictionary<int, ShopDiscountInfo> saleitems;

    static RechargeManager() {
        saleitems = new Dictionary<int, ShopDiscountInfo>();
        // The config table that fills rechargeGems depends on the platform string or on the
        // delegate being the default one; both branches copy the same fields.
        if (ThirdPartyDelegate.Instance.PlatForm.Equals("$cmio") || ThirdPartyDelegate.Instance is DefaultDelegate) {
            IList<RechargeGemApp> recharges = Config.getCfgData<RechargeGemAppMgr>().RechargeGemApp;
            rechargeGems = new RechargeInfo[recharges.Count];
            for (int i = 0; i < recharges.Count; i++) {
                RechargeGemApp recharge = recharges[i];
                rechargeGems[i] = new RechargeInfo {
                    destGift = recharge.giftGem,
                    destValue = recharge.gem,
                    hot = recharge.hot,
                    payValue = recharge.rmb,
                    id = recharge.id,
                    isDouble = recharge.isDouble
                };
            }
        } else {
            IList<RechargeGem> recharges = Config.getCfgData<RechargeGemMgr>().RechargeGem;
            rechargeGems = new RechargeInfo[recharges.Count];
            for (int i = 0; i < recharges.Count; i++) {
                RechargeGem recharge = recharges[i];
                rechargeGems[i] = new RechargeInfo {
                    destGift = recharge.giftGem,
                    destValue = recharge.gem,
                    hot = recharge.hot,
                    payValue = recharge.rmb,
                    id = recharge.id,
                    isDouble = recharge.isDouble
                };
            }
        }
        // Honor offers reuse RechargeInfo, with payValue holding the gem cost that ExchangeHonor
        // checks; isDouble keeps its default.
        IList<RechargeHonor> honors = Config.getCfgData<RechargeHonorMgr>().RechargeHonor;
        rechargeHonor = new RechargeInfo[honors.Count];
        for (int i = 0; i < honors.Count; i++) {
            RechargeHonor honor = honors[i];
            rechargeHonor[i] = new RechargeInfo {
                destGift = honor.giftHonor,
                destValue = honor.honor,
                hot = honor.hot,
                payValue = honor.gem,
                id = honor.id
            };
        }
      }

    public static event System.Action FirstRechargeChanged;
    public static event System.Action SaleNoticed;
    public static event System.Action<int> SaleChanged;

    /// <summary>
    /// Clears per-player recharge state; DiscountStatus becomes 2, which fails the ==1 test in
    /// GetFinalSaleRate, so no half-price cap applies.
    /// </summary>
    public static void Initialize() {
        RechargeData.firstRecharge = 0;
        RechargeData.recharged.Clear();
        RechargeData.accumulateValue = 0;
        RechargeData.vipLevelCurrent = -1;
        RechargeData.vipLevelPrevious = -1;
        RechargeData.DiscountStatus = 2;
    }


    /// <summary>
    /// Discounts are stored as percentages and count only when the player's VIP status reaches
    /// needvip: a discount of 80 returns 0.8, while an unlisted item or too low a status returns
    /// 1.0.
    /// </summary>
    public static float GetSaleRate(int itemid) {
        ShopDiscountInfo info;
        if (saleitems.TryGetValue(itemid, out info)) {
            if (UserManager.VipStatus >= info.needvip)
                return info.discount * 0.01f;
        }
        return 1.0f;
    }


    /// <summary>
    /// Caps the rate at 0.5 only when the shop is flagged and DiscountStatus is 1: a rate of 0.8
    /// becomes 0.5, and a rate of 0.3 stays 0.3.
    /// </summary>
    public static float GetFinalSaleRate(Shop shop) {
        float rate = GetSaleRate(shop.id);
        if (shop.discount == 1 && RechargeData.DiscountStatus == 1 && rate > 0.5f) {
            rate = 0.5f;
        }

        return rate;
    }


    public static bool containsSaleItems() {
        return saleitems.Count > 0;
    }

    /// <summary>
    /// Only group 8 with a non-empty list is reordered; any other input comes back as the same list
    /// object. Discounted items with a gem price go first, in dictionary order, even if they were
    /// not in the input. The remaining input shops follow in their original order.
    /// </summary>
    public static LinkedList<Shop> SortItems(LinkedList<Shop> shops, int group) {
        if (group != 8 || shops.Count == 0) {
            return shops;
        }

        LinkedList<Shop> result = new LinkedList<Shop>();

        foreach (KeyValuePair<int, ShopDiscountInfo> saleitem in saleitems) {
            if (saleitem.Value.discount >= 100) // 100% 折扣不能加入到第一个
                continue;

            Shop shop = GameData.instance.getShop(saleitem.Key);
            if (shop != null && shop.gem > 0) {
                result.AddLast(shop);
            }
        }

        foreach (Shop shop in shops) {
            // Find uses default equality on Shop, which skips entries already placed by the
            // discount pass.
            if (result.Find(shop) == null)
                result.AddLast(shop);
        }

        return result;
    }

    public static bool IsSale(int itemid) {
        return GetSaleRate(itemid) < 1.0f;
    }

    public static bool HasFirstRecharge {
        get { return RechargeData.firstRecharge != 0; }
    }

    public static bool CanPlayRoulette {
        get { return RechargeData.accumulateValue > 0; }
    }

    /// <summary>
    /// True only after the first-recharge status is set, when the package allows doubling and its
    /// id is not in the used list; out-of-range indexes return false.
    /// </summary>
    public static bool IsDouble(int index) {
        if (HasFirstRecharge && 0 <= index && index < rechargeGems.Length) {
            RechargeInfo info = rechargeGems[index];
            return info.isDouble > 0 && RechargeData.recharged.IndexOf(info.id) == -1;
        }
        return false;
    }


    /// <summary>
    /// Replaces the first-recharge status and the used-package list entirely rather than merging
    /// them.
    /// </summary>
    public static void Response(ScFirstAddCashSync firstAddCash) {
        RechargeData.firstRecharge = firstAddCash.status;
        RechargeData.recharged.Clear();
        RechargeData.recharged.AddRange(firstAddCash.used);
        if (FirstRechargeChanged != null) {
            FirstRechargeChanged();
        }
    }

    public static void Response(ScAddCashRes cashRes) {
        // For item id 0, a charge request is logged here with result/100 as the amount, so 600
        // gives 6.0.
        if (cashRes.cashitemid == 0) {
            TDGAVirtualCurrency.OnChargeRequest(cashRes.orderid, "Ext", cashRes.result / 100f, "rmb", cashRes.result, "defaultPay");
        }
        TDGAVirtualCurrency.OnChargeSuccess(cashRes.orderid);
        Callboard.Show(153);
        IDK.onCharge(UserManager.GetUserId(), UserManager.GetRank(), cashRes.result);
    }

    /// <summary>
    /// Overwrites rechargeGems from index 0 in server order and stops once the array is full. Extra
    /// server items are dropped, and slots past the server count keep their config values.
    /// </summary>
    public static void Response(ScCashList cashList) {
        int index = 0;
        foreach (CashItem cash in cashList.cashs) {
            rechargeGems[index++] = new RechargeInfo {
                destGift = cash.giftgold,
                destValue = cash.gold,
                hot = cash.hot,
                payValue = cash.needrmb,
                id = cash.itemid,
                isDouble = cash.firstdouble
            };
            if (index >= rechargeGems.Length)
                break;


        }
        if (rechargeInfoChanged != null) {
            rechargeInfoChanged();
        }
    }

    /// <summary>
    /// Replaces each entry whose id matches and keeps its slot; listeners are notified even when
    /// nothing matched.
    /// </summary>
    public static void Response(ScCashListUpdate cashUpdate) {
        if (rechargeGems != null) {
            CashItem cashItem = cashUpdate.cashitem;
            for (int i = 0; i < rechargeGems.Length; i++) {
                if (rechargeGems[i].id == cashItem.itemid) {
                    rechargeGems[i] = new RechargeInfo {
                        destGift = cashItem.giftgold,
                        destValue = cashItem.gold,
                        hot = cashItem.hot,
                        payValue = cashItem.needrmb,
                        id = cashItem.itemid,
                        isDouble = cashItem.firstdouble
                    };
                }
            }
            if (rechargeInfoChanged != null)
                rechargeInfoChanged();
        }
    }


    /// <summary>
    /// Rebuilds the table from scratch; Dictionary.Add throws if a message repeats a shop item id.
    /// </summary>
    public static void Response(ScShopDiscountInfo info) {
        saleitems.Clear();
        foreach (ShopDiscountInfo item in info.items) {
            saleitems.Add(item.shopitemid, item);
        }
        if (SaleNoticed != null)
            SaleNoticed();
    }

    public static void Response(ScShopDiscountAdd add) {
        saleitems[add.iteminfo.shopitemid] = add.iteminfo;

        if (SaleChanged != null)
            SaleChanged(add.iteminfo.shopitemid);
    }

    public static void Response(ScShopDiscountRemove remove) {
        if (saleitems.ContainsKey(remove.shopitemid)) {
            saleitems.Remove(remove.shopitemid);
        }

        // Listeners are notified of the id even when it had no discount entry.
        if (SaleChanged != null)
            SaleChanged(remove.shopitemid);
    }


    /// <summary>
    /// Reads an int item id, then two UTF-8 strings for the game-side and platform order ids, then
    /// a signature only if bytes remain. The read order must match the sender's layout.
    /// </summary>
    public static void Response(Octets cashInfo) {
        OctetsStream bodyStream = new OctetsStream(cashInfo);

        int itemid = bodyStream.unmarshal_int();
        string cpOrderId = bodyStream.unmarshal_String(System.Text.Encoding.UTF8);

        string ddamOrderId = bodyStream.unmarshal_String(System.Text.Encoding.UTF8);
        if (!bodyStream.eos()) {
            string ddamOrderSign = bodyStream.unmarshal_String(System.Text.Encoding.UTF8);

            AndroidDelegate del = (AndroidDelegate) ThirdPartyDelegate.Instance;
            del.SetOrderInfo(ddamOrderId, ddamOrderSign);
        } else {
            AndroidDelegate del = (AndroidDelegate) ThirdPartyDelegate.Instance;
            del.SetOrderInfo(ddamOrderId);
        }

        TriggerBuy(itemid, cpOrderId);
    }

    public static void Response(ScAddCashOrderInfo addCashInfo) {
        // Appends the server id padded to four digits, so order 12345 on server 7 gives
        // "123450007".
        string orderid = string.Format("{0}{1:D4}", addCashInfo.orderid, GsServer.Instance.serverId);
        TriggerBuy(addCashInfo.cashitemid, orderid);
    }

    /// <summary>
    /// Negative ids select cards: -1 uses card 1, and -2 and -3 use cards 2 and 3 through the
    /// negated id. Other ids are matched against rechargeGems, and an unmatched id returns without
    /// buying. Prices are divided by 100 before they go to the delegate.
    /// </summary>
    public static void TriggerBuy(int cashitemid, string orderId) {
        if (cashitemid == -1) {
            Card card = GameData.instance.GetCard(1);
            ThirdPartyDelegate.Instance.TriggerBuy("月卡", card.price / 100, orderId, GsServer.Instance.serverId);
        } else if (cashitemid == -2 || cashitemid == -3) {
            Card card = GameData.instance.GetCard(-cashitemid);
            ThirdPartyDelegate.Instance.TriggerBuy("周卡", card.price / 100, orderId, GsServer.Instance.serverId);
        } else {
            int index = -1;
            for (int i = 0; i < rechargeGems.Length; i++) {
                if (rechargeGems[i].id == cashitemid) {
                    index = i;
                    break;
                }
            }
            if (index == -1)
                return;

            RechargeInfo info = rechargeGems[index];
            ThirdPartyDelegate.Instance.TriggerBuy("钻石", info.payValue / 100, orderId, GsServer.Instance.serverId);
        }
    }

    /// <summary>
    /// The index is a position in rechargeGems, not a package id; the request carries the id stored
    /// at that position.
    /// </summary>
    public static void Recharge(int index) {
        int itemid = rechargeGems[index].id;

        GsServer.Instance.Send(new CsAddCashReq(itemid));
    }

    public static void Response(ScRechargeHonor res) {
        Callboard.Show(156);
    }

    /// <summary>
    /// Checks the gem cost locally and shows a notice instead of sending when the player lacks
    /// enough gems.
    /// </summary>
    public static void ExchangeHonor(int index) {
        RechargeInfo info = rechargeHonor[index];
        if (info.payValue > UserManager.GetGem()) {
            Callboard.Show(155);
            return;
        }
        int itemid = info.id;

        GsServer.Instance.Send(new CsRechargeHonor(itemid));
    }

    public static void ShowRechargeWindow(bool needFirstRecharge) {
        GoRecharge w = (GoRecharge) DialogMgr.Load("GoRecharge");
        w.content.text = needFirstRecharge ? TextPool.Get(187) : TextPool.Get(212);
    }

    /// <summary>
    /// With tip set, a player without the first-recharge status sees the first-recharge dialog
    /// instead of the window.
    /// </summary>
    public static void GoRecharge(bool tip) {
        if (tip && !HasFirstRecharge) {
            DialogMgr.Load("FirstRechargeInfo");
            return;
        }

        RechargeWindow window = (RechargeWindow) WindowMgr.GetWindow("RechargeWindow");
        window.tab = RechargeWindow.Tab.Recharge;
        WindowMgr.Show(window, true, false);
    }

    /// <summary>
    /// Done is first set to the gem handler and then replaced for any other tab, so the last
    /// assignment decides the action.
    /// </summary>
    public static void ShowRecharge(RechargeWindow.Tab tab) {
        ConfirmBox w = ModalMgr.Load("ConfirmBox") as ConfirmBox;
        if(w)
        {
            bool isRecharge = tab == RechargeWindow.Tab.Recharge;
            w.Show(TextPool.Get(isRecharge ? 636 : 637), null, ConfirmBox.Type.YesNo);
            w.Done = GoGemRecharge;
            if(!isRecharge)
            {
                w.Done = GoExchangeHonor;
            }
        }
    }

    /// <summary>
    /// On Yes, finishes the gacha step and clears the current dialog before opening the window on
    /// its tab; GoExchangeHonor does the same for the honor tab.
    /// </summary>
    static void GoGemRecharge(ConfirmBox.Style style)
    {
        if (style == ConfirmBox.Style.Yes)
        {
            ActivityManager.CompleteGacha();
            DialogMgr.HideAndClear(DialogMgr.currentDialog);
            RechargeWindow window = (RechargeWindow) WindowMgr.GetWindow("RechargeWindow");
            window.tab = RechargeWindow.Tab.Recharge;
            WindowMgr.Show(window, true, false);
        }
    }

    static void GoExchangeHonor(ConfirmBox.Style style)
    {
        if (style == ConfirmBox.Style.Yes)
        {
            ActivityManager.CompleteGacha();
            DialogMgr.HideAndClear(DialogMgr.currentDialog);
            RechargeWindow window = (RechargeWindow) WindowMgr.GetWindow("RechargeWindow");
            window.tab = RechargeWindow.Tab.ExchangeHonor;
            WindowMgr.Show(window, true, false);
        }
    }
}
