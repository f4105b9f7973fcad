/*
 * Pairs a package item with its data entry to derive the repair cost and the remaining durability,
 * and draws one repair row from them.
 */
using System.Collections;
using UnityEngine;
using com.syvanex.item;

public class RepairItemData
{
    public int NeedGold
    {
        get
        {
            return NeedGolds(item, desc);
        }
    }

    public float Prog
    {
        get
        {
            // Both values are first divided by 100 as integers: duration 250 of 1000 gives 2 / 10
            // = 0.2.
            return (float)(item.duration / 100) / (float)(desc.durability / 100);
        }
    }

    public Item item;

    public com.syvanex.data.Item desc;

    /// <summary>
    /// 计算所需要的金币
    /// </summary>
    /// <param name="item">物品</param>
    /// <param name="desc">物品信息</param>
    /// <returns>所需金币数量</returns>
    public static int NeedGolds(Item item, com.syvanex.data.Item desc)
    {
        // Missing durability counts in whole units of 100, rounded down: 1000 − 250 = 750 gives 7
        // × repairCost.
        return desc.repairCost * ((desc.durability - item.duration) / 100);
    }
}

public class RepairListItem : BaseListItem<RepairItemData>
{
    public UITexture texture;

    public UILabel itemName;

    public EquipLevel stars;

    public GameObject broken;

    public GameObject duration;

    public UISlider progress;

    protected override IEnumerator RenderTask()
    {
        itemName.text = data.desc.name;
        stars.SetLevel(data.desc);
        // A duration below 1 shows the broken mark instead of the durability bar.
        broken.SetActive(data.item.duration < 1);
        duration.SetActive(data.item.duration > 0);
        progress.Set(data.Prog, false);
        AssetLoader loader = DialogMgr.currentDialog.loader;
		string  name = GameData.instance.GetIconPath(data.desc);
		yield return loader.Load(name);
		texture.mainTexture = AssetLoader.getResource<Texture2D>(name);
    }
}
