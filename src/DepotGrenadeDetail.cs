/*
 * Fills the grenade detail panel from the item's Grenade row and loads its icon. Stars are set
 * before the lookup, so they update even when no Grenade row exists while the other fields keep
 * their last values. OnDisable clears the text fields and icon but not the bio bar or stars.
 */
using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 仓库触发界面 grenade
/// </summary>
public class DepotGrenadeDetail : DetailComponent<Item> {
	public UILabel bar;
	public UILabel impactRangebar;
	public BioDamageBar bioBar;
	public EquipLevel starGroup;
	public UITexture weapon;
	public UILabel info;

	public void OnDisable ()
	{
		bar.text = string.Empty;
		impactRangebar.text = string.Empty;
		info.text = string.Empty;
		weapon.mainTexture = null;
	}

	public override IEnumerator Render()
	{
		starGroup.SetLevel(data);
		Grenade grenade = GameData.instance.GetGrenade(data.id);
		if (grenade == null) {
			yield break;
		}

		bar.text = grenade.bar.ToString();
		impactRangebar.text = grenade.impactRangeBar.ToString();
		bioBar.Set(grenade.bioBar);
		info.text = GameData.instance.getItem(data.id).info;
		AssetLoader loader = GetLoader();
		string path = GameData.instance.GetIconPath(GameData.instance.getItem(data.id));
		yield return loader.Load(path);
		Texture2D texture2d = AssetLoader.getResource<Texture2D>(path);
		weapon.mainTexture = texture2d;
	}
}
