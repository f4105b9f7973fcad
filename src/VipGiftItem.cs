/*
 * List row for one VIP gift, showing its icon, level, texts and gem price, with a buy button
 * enabled only while the gift can be bought. While enabled it listens for gifts being obtained and
 * re-checks the button when the event names its own gift.
 */
using System.Collections;
using System.Globalization;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The item of VIP gift.
/// </summary>
public class VipGiftItem : BaseListItem<VIPGift>
{
    public UISprite icon;
    public VipLevel vip;

    public UILabel title;
    public UILabel desc;
    public UILabel prize;
    public UIButton buy;

    public override void Awake()
    {
        UIEventListener.Get(buy.gameObject).onClick += OnBuy;
    }

    protected override IEnumerator RenderTask()
    {
        yield return 0;

        // The sprite name is the pic value formatted with invariant culture.
        icon.spriteName = data.pic.ToString(CultureInfo.InvariantCulture);

        vip.SetLevel(data.vipLevel, false, false);

        title.text = data.title;
        desc.text = data.info;
        prize.text = data.gem.ToString(CultureInfo.InvariantCulture);

        buy.isEnabled = ActivityManager.CanBuyVipGift(data);
    }

    void OnBuy(GameObject go)
    {
        if (UserManager.CanBuy(data))
        {
            ActivityManager.BuyVipGift(data.id);
        }
    }

    public void OnEnable()
    {
        ActivityManager.VipGiftObtain += OnVipGiftObtain;
    }

    public void OnDisable()
    {
        // Unsubscribing keeps disabled rows out of the static event.
        ActivityManager.VipGiftObtain -= OnVipGiftObtain;
    }

    private void OnVipGiftObtain(int giftid)
    {
        if (giftid == data.id)
        {
            buy.isEnabled = ActivityManager.CanBuyVipGift(data);
        }
    }
}
