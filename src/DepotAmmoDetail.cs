/*
 * Fills the depot's ammo detail panel from the selected item's Ammo row, then loads and shows its
 * icon asynchronously. OnDisable blanks every field so the next item starts empty. The equip
 * button hands null to the parent DepotWindow's pickEquip.
 */
using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 仓库触发界面 ammo
/// </summary>
public class DepotAmmoDetail : DetailComponent<com.syvanex.data.Item> {
    private DepotWindow _depotWindow;
	public UITexture weapon;
	public EquipLevel stars;
	public UILabel weaponName;
	public UILabel damagePlusBar;
	public UILabel penetrationPlusBar;
	public UILabel rangePlusBar;

    /// <summary>
    /// Looked up in the parent hierarchy on first use and cached after that.
    /// </summary>
    private DepotWindow depotWindow {
        get {
            if (_depotWindow == null) {
                _depotWindow = NGUITools.FindInParents<DepotWindow>(gameObject);
            }
            return _depotWindow;
        }
    }

	public void OnDisable ()
	{
		weaponName.text = string.Empty;
		damagePlusBar.text = string.Empty;
		penetrationPlusBar.text = string.Empty;
		rangePlusBar.text = string.Empty;
		weapon.mainTexture = null;
	}

	public override IEnumerator Render ()
	{
		Ammo ammo = GameData.instance.GetAmmo(data.id);
		// An item with no Ammo row leaves the fields as they were (each good the depot lists has one).
		if (ammo == null) {
			yield break;
		}

        damagePlusBar.text = Util.GetLeveldStr(ammo.damagePlusBar);
        penetrationPlusBar.text = Util.GetLeveldStr(ammo.penetrationPlusBar);
        rangePlusBar.text = Util.GetLeveldStr(ammo.rangePlusBar);

		// Text fields are set before the icon load yields, so they appear even while the texture
		// is still loading.
		weaponName.text = data.name;
		stars.SetLevel(data);
        AssetLoader loader = GetLoader();
        // The icon path comes from the item row looked up by id, and getResource is read only
        // after the Load yield completes.
        string path = GameData.instance.GetIconPath(GameData.instance.getItem(data.id));
        yield return loader.Load(path);
        Texture2D texture2d = AssetLoader.getResource<Texture2D>(path);
		weapon.mainTexture = texture2d;
	}

    public void onEquip() {
        depotWindow.pickEquip(null);
    }
}
