/*
 * Shows a received gift. GiftInfo carries a giftid, which is resolved to a shop entry and then to
 * its item, and a name id used in the message text. PrepareResources loads the item icon and sets
 * the shop, item and path that Draw reads, so it has to run before Draw.
 */
using System.Collections;
using System.Globalization;
using com.syvanex.data;
using UnityEngine;

public class GiftInfo
{
    public int roleid;
    public int name;
    public int giftid;
}
/// <summary>
/// 获取礼物提示框。
/// </summary>
public class GetGiftDialog : BaseRewardDialog<GiftInfo>
{
    public UILabel itemName;
    public UITexture itemTexture;
    public UISprite levelTag;
    public UILabel prize;
    public UILabel giftInfo;
    public GameObject close;

    string itemPath;
    Shop shop;
    Item item;

    public override void Awake()
    {
        base.Awake();
        Judger.GetLevelTag(transform, ref levelTag);
    }

    /// <summary>
    /// Confirming opens DepotWindow on its gift view rather than equipment picking, if that window
    /// exists, and then closes through the base handler.
    /// </summary>
    override public void onConfirm(GameObject sender)
    {
        DepotWindow win = (DepotWindow)WindowMgr.GetWindow("DepotWindow");
        if (win != null)
        {
            win.isShowGift = true;
            win.isPickingEquip = false;
            WindowMgr.LoadWindow("DepotWindow");
        }
        base.onConfirm(sender);
    }

    protected override IEnumerator PrepareResources()
    {
        shop = GameData.instance.getShop(curData.giftid);
        item = GameData.instance.getItem(shop.itemId);

        AssetLoader loader = WindowMgr.current.loader;
        itemPath = GameData.instance.GetIconPath(item);
        yield return loader.Load(itemPath);
    }

    protected override void Draw()
    {
        Texture2D w = AssetLoader.getResource<Texture2D>(itemPath);
        itemName.text = GameData.ItemName(item, true);
        itemTexture.mainTexture = w;
        Judger.SetLevelTag(levelTag, item.levelTag);
        // The shop entry's gem amount, formatted with the invariant culture so the digits don't
        // vary by locale.
        prize.text = shop.gem.ToString(CultureInfo.InvariantCulture);
        giftInfo.text = TextPool.Get(460, curData.name);

    }
}
