/*
 * Shows one item as a clickable card. RenderTask stores the id, fills the name, stars and level
 * tag, then loads the icon through the current window's loader. A click opens the PackItem modal
 * for the stored id, and OnDisable clears the display.
 */
using UnityEngine;
public class SuperWeapon : MonoBehaviour
{
    private const string PATH = "UI/Images/Icon/Packs/{0}"; 
    
    /// <summary>
    /// Legend and knight items take their icon from the Packs folder by sprite name; all other
    /// items use GameData's icon path.
    /// </summary>
    public static string GetPath(com.syvanex.data.Item item)
    {
        return ResearchData.IsLegend(item) || ResearchData.IsKnight(item)
        ? string.Format(PATH, item.spriteName)
        : GameData.instance.GetIconPath(item);
    }
    
	public UILabel Name;
	public UITexture Texture;
	public EquipLevel stars;
	public UISprite levelTag;

	public void Awake()
	{
	    Judger.GetLevelTag(transform, ref levelTag);
	    UIEventListener.Get(gameObject).onClick += OnChecked;
	}
	
    private void OnChecked(GameObject go)
    {
		var item = GameData.instance.getItem(weaponid);
		if (item != null)
		{
		    var modal = (ItemDetailModal)ModalMgr.Load("PackItem");
		    modal.ShowItem(item);
		}
    }
	
	private int weaponid;
	public System.Collections.IEnumerator RenderTask(int itemid)
	{
		// Waits one frame before drawing.
		yield return 0;
		weaponid = itemid;
		var item = GameData.instance.getItem(itemid);
		if (item != null)
		{
			Name.text = item.name;
		    stars.SetLevel(item);
		    Judger.SetLevelTag(levelTag, item.levelTag);
		    
			var path = GetPath(item);
		    var loader = WindowMgr.current.loader;
		    yield return loader.Load(path, true);
			Texture.mainTexture = AssetLoader.getResource<Texture2D>(path);
		}
	}
	
	public void OnDisable()
	{
		Name.text = string.Empty;
		Texture.mainTexture = null;
	    Judger.SetLevelTag(levelTag, null);
	}
}
