/*
 * Fills one weapon tile from an item id. The sketch texture loads asynchronously by the item's
 * sketch sprite name, while the type, name and star text are set at once. An unknown id hides the
 * sketch and blanks all the text. The background sprite and color switch between pressed and
 * normal unless bgUpdate is false.
 */
using UnityEngine;

public class SketchGrid : MonoBehaviour {
	
	const string BG_Normal = "BTN_ChangeWeapon";
	const string BG_Pressed = "BTN_ChangeWeapon_Pressed";
	
	public UITexture sketch;
	public UILabel sName;
	public UISprite bg;
	public UILabel sketchType;
	public UILabel star;

	public void SetDetail(int itemid, bool pressed, bool bgUpdate = true)
	{
		var item = GameData.instance.getItem(itemid);
		if(item != null)
		{
			Level.Instance.AssetLoader.Load( "UI/Images/GunSketch/" + item.sketchSprite, 
				(tex)=>{
					// The load finishes later, so the sketch reference is checked inside the
					// callback.
					if(this.sketch != null){
					this.sketch.gameObject.SetActive(true);
					this.sketch.mainTexture = tex.getResource<Texture2D>();
					}
				}, null);

			if(sketchType != null)sketchType.text = item.sketchType;
			if(sName != null)sName.text = item.name;
			// The star text comes from a TextPool template filled with the star count.
			if(star != null) star.text = TextPool.Get(324, item.star);
		}
		else
		{
			sketch.gameObject.SetActive(false);
			if(sketchType != null)sketchType.text = string.Empty;
			if(sName != null)sName.text = string.Empty;
			if(star != null) star.text = string.Empty;
		}
		
		if(bgUpdate && bg != null)
		{
			bg.spriteName = pressed ? BG_Pressed : BG_Normal;
			bg.color = pressed ? Color.white : Colors.HalfTransparent;
		}
	}
}
