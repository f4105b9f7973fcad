/*
 * Renders one tile of the seek weapon list from a weapon group: name, info, texture and price.
 * Clicking a tile whose group can be bought reports its id and moves the highlight to that tile.
 * The static Selected and Hightlight are shared by all tiles, so one highlight is visible at a
 * time, and a re-rendered tile regains it when its group id matches Selected.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.data;

public class SeekEquipItem : MonoBehaviour
{
    public UITexture Texture;
    public UILabel Name;
    public UILabel Info;
    public UILabel priceCount;
    public UISprite priceIcon;
    public GameObject hightlight;

    SeekWeaponGroup weaponGroup;

    public static int Selected;
    public static GameObject Hightlight;

    protected void Awake()
    {
        Clear();
        UIEventListener.Get(this.gameObject).onClick += OnClicked;
    }

    protected void OnDisable()
    {
        Clear();
    }

    void OnClicked(GameObject go)
    {
        // Clicks on an emptied tile do nothing, and a group that cannot be bought only plays a
        // sound.
        if (weaponGroup != null && UserManager.CanBuy(weaponGroup))
        {
            GameUIFacade.onSeekEquip(Selected = weaponGroup.id);
            Focus();
        }
        else if (weaponGroup != null)
        {
            AudioTools.PlayAudio(125, false);
        }
    }

    void Focus()
    {
        // The previously focused tile's highlight is turned off before this one is recorded, which
        // keeps a single highlight across tiles.
        if (Hightlight != null)
        {
            Hightlight.SetActive(false);
        }
        Hightlight = this.hightlight;
        hightlight.SetActive(true);
    }

    public IEnumerator Render(int pos, SeekWeaponGroup group)
    {
        weaponGroup = group;
        this.Name.text = group.name;
        this.Info.text = group.info;

        AssetLoader loader = WindowMgr.current.loader;
        string path = GameData.SeekWeaponGroupPath(group);
        yield return loader.Load(path);
        Texture.mainTexture = AssetLoader.getResource<Texture2D>(path);

        GameData.SetIconPrice(priceIcon, priceCount, group.diamondPrice, group.honorPrice, group.goldPrice, 0, 0);
        // When SetIconPrice leaves the price text empty, a concept text is shown instead, picked
        // by whether the group has month card entries, and the price icon is not turned on.
        if (string.IsNullOrEmpty(priceCount.text))
        {
            priceCount.text = TextPool.GetConcept(group.monthCard.Count > 0 ? 151 : 107);
        }
        else
        {
            priceIcon.gameObject.SetActive(true);
        }

		if (Selected == group.id)
		{
			Focus();
		}
		else
		{
			hightlight.SetActive(false);
		}
    }

    public void Clear()
    {
        weaponGroup = null;

        this.Name.text = string.Empty;
        this.Info.text = string.Empty;
        this.priceCount.text = string.Empty;
        Texture.mainTexture = null;
        priceIcon.gameObject.SetActive(false);
        hightlight.SetActive(false);
    }
}
