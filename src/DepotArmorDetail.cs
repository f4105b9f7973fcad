/*
 * Shows an armor item's stats, durability and icon in the depot detail panel, and starts repairs.
 * While enabled, it moves the parent window's equip button level with the repair button and
 * listens for repair events to fill the durability bar. Render reads the static Armor row and the
 * dynamic item. It zeroes and reddens the protection values when a durability-tracked item has no
 * duration left.
 */
using System.Collections;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.item;

/// <summary>
/// 仓库触发界面 armor
/// </summary>
public class DepotArmorDetail :DetailComponent<com.syvanex.data.Item> {
    public UILabel bulletProtectionBar;
	public UILabel blastProtectionBar;
	public UILabel armorBar;
	public UILabel speedBar;
	public UISlider durable;
	public UITexture weapon;
	public EquipLevel stars;
	public UILabel info;
	public UIImageButton repair;
    private DepotWindow _depotWindow;

    private DepotWindow depotWindow {
        get { return _depotWindow ?? (_depotWindow = NGUITools.FindInParents<DepotWindow>(gameObject)); }
    }

    /// <summary>
    /// Repair starts disabled and only Render turns it on.
    /// </summary>
    public void OnEnable() {
        repair.isEnabled = false;

        var v = depotWindow.equip.transform.localPosition;
        // Equip's y becomes the repair button's y plus this panel's own local y, and its x and z
        // stay unchanged.
        depotWindow.equip.transform.localPosition = 
                new Vector3(v.x, repair.transform.localPosition.y + transform.localPosition.y, v.z);

        EquipManager.onEquipItemRepaired += onEquipItemRepair;
    }

	public void OnDisable ()
	{
		bulletProtectionBar.text = string.Empty;
		blastProtectionBar.text = string.Empty;
		armorBar.text = string.Empty;
		speedBar.text = string.Empty;
		armorBar.color = bulletProtectionBar.color = blastProtectionBar.color = Color.white;
		info.text = string.Empty;
		weapon.mainTexture = null;
        EquipManager.onEquipItemRepaired -= onEquipItemRepair;
	}

    void onEquipItemRepair(int itemid) {
        // Only a repair of the shown item fills the bar; events for other ids are ignored.
        if (data != null && itemid == data.id) {
            durable.sliderValue = 1;
        }
    }

	public override IEnumerator Render()
	{

		Armor armor = GameData.instance.GetArmor(data.id);
		if (armor == null) {
			yield break;
		}

        stars.SetLevel(data);
        com.syvanex.item.Item currentItem = DepotManager.GetDynamic(data.id);
        repair.isEnabled = currentItem.desttime == 0;

        // The durability bar is shown only for items without a positive maxTime. DepotManager
        // scales the slider value from duration against durability.
        if (data.maxTime <= 0) {
            durable.gameObject.SetActive(true);

            durable.sliderValue = DepotManager.GetDisplayedDurationValue(currentItem.duration, data.durability);
        } else {
            durable.gameObject.SetActive(false);
        }
        
        // Stats show normally while duration remains or when the item has no durability. An item
        // with durability but zero duration shows 0 for the three protection values, and the same
        // case colors them red below.
        if (currentItem.duration > 0 || data.durability == 0) {
            bulletProtectionBar.text = Util.GetLeveldStr(armor.bulletProtectionBar, armor.bulletProtectionBarAddend, false, false);
            blastProtectionBar.text = Util.GetLeveldStr(armor.blastProtectionBar, armor.blastProtectionBarAddend, false, false);
            armorBar.text = Util.GetLeveldStr(armor.ArmorBar, armor.ArmorBarAddend, false, false);
        } else {
            armorBar.text = bulletProtectionBar.text = blastProtectionBar.text = "0";
        }
        
        speedBar.text = Util.GetLeveldStr(armor.speedBar, armor.speedBarAddend, false, false);

        Color color = (currentItem.duration < 1 && data.durability > 0) ? Color.red : Color.white;
		armorBar.color = bulletProtectionBar.color = blastProtectionBar.color = color;

        AssetLoader loader = GetLoader();
        com.syvanex.data.Item item = GameData.instance.getItem(data.id);
        info.text = item.info;
        string path = GameData.instance.GetIconPath(item);
        yield return loader.Load(path);
        Texture2D texture2d = AssetLoader.getResource<Texture2D>(path);
        weapon.mainTexture = texture2d;
	}

    public void onRepair() {
        if(data == null)
        {
            return;
        }

        // The price is the missing durability: durability 100 with duration 60 gives 40, and 0
        // shows message 128 instead. The dialog's Confirm sends the repair.
        com.syvanex.item.Item currentItem = DepotManager.GetDynamic(data.id);
        com.syvanex.data.Item item = GameData.instance.getItem(data.id);
        int needRepairDuration = item.durability - currentItem.duration;

        if (needRepairDuration == 0) {
            Callboard.Show(128);//没有损坏无需修理
        } else {
            // The Repair dialog receives the item and price and renders on this component's
            // coroutines; if the dialog fails to load, nothing is shown.
            RepairDialog dialog = (RepairDialog)DialogMgr.Load("Repair");
            if (dialog != null) {
                dialog.item = data;
                dialog.price = needRepairDuration;
                StartCoroutine(dialog.Render());
            }
        }
    }
}
