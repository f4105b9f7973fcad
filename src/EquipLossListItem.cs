/*
 * Draws one row of the equipment loss list: the repair cost of lost durability, the item's name,
 * stars, level tag and remaining durability, then loads its icon through the current window's
 * loader.
 */
using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 装备损失列表项
/// </summary>
public class EquipLossListItem: BaseListItem<EquipLossItemData>
{
    public UILabel lossVal;            // 损失额
    public UILabel itemName;           // 装备名
    public UITexture weapon;           // 装备
    public UISlider durable;           // 耐久
    public EquipLevel stars;           // 精炼星级
    public UISprite levelTag;          // 标签：VIP、配件、CS、优质、特级

    public override void Awake()
    {
        base.Awake();
        Judger.GetLevelTag(transform, ref levelTag);
    }

    protected override IEnumerator RenderTask()
    {
        Item item = GameData.instance.getItem(data.itemid);
        int durablesurplus = DepotManager.GetDynamic(item.id).duration;
        // Loss is counted in whole units of 100 durability. Example: durability 10000 with 7550
        // left gives 24 units, a cost of 24 times repairCost, and a slider of 0.755.
        int durablelosss = (item.durability - durablesurplus) / 100;

        lossVal.text = (durablelosss * item.repairCost).ToString(System.Globalization.CultureInfo.InvariantCulture);
        itemName.text = item.name;
        stars.SetLevel(item);
        durable.sliderValue = durablesurplus / (float)item.durability;

        Judger.SetLevelTag(levelTag, item.levelTag);

        var path = GameData.instance.GetIconPath(item);
        var loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);
        var texture = AssetLoader.getResource<Texture2D>(path);
        weapon.mainTexture = texture;
    }

    public void OnDisable()
    {
        // Cleared so a reused row starts blank.
        weapon.mainTexture = null;
        itemName.text = string.Empty;
        lossVal.text = string.Empty;
        if(durable != null)
            durable.sliderValue = 0f;
    }
}
