/*
 * One prop cell. Render stores the prop, shows its name, price and owned state, and starts loading
 * its icon; Clear drops the prop, blanks the cell and hides its background and price parts. While
 * enabled it follows buff events, so the owned marker and highlight background track the user
 * adding or removing this prop. Disabling clears the cell.
 */
using com.syvanex.data;
using System.Collections;
using UnityEngine;

public class PVEPropCarouselItemCell : MonoBehaviour
{
    private const string Normal = "BG_RoomItem";
    private const string Select = "BG_RoomItem3";

    public GameObject bgObj;
    public GameObject prizeObj;
    public UITexture Icon;
    public UILabel Name;
    public GameObject Owned;
    public UISprite BG;
    
    public UISprite currency;
    public UILabel price;

    public InitialProp Data { get; private set; }

    protected void Awake()
    {
        if (BG == null)
        {
            // BG falls back to the sprite on bgObj when it isn't assigned.
            BG = bgObj.GetComponent<UISprite>();
        }
        Clear();
    }

    public void Render(InitialProp prop)
    {
        Data = prop;
        Name.text = prop.name;
        bgObj.SetActive(true);
        prizeObj.SetActive(true);
        SetOwned(CurrentRoom.instance.ContainBuff(prop.Id));
        GameData.SetIconPrice(currency, price, prop.gem, prop.bloodGem, prop.gold);
        StartCoroutine(RenderTask());
    }

    protected void OnEnable()
    {
        FightManager.BuffChanged += OnBuffChanged;
    }

    protected void OnDisable()
    {
        Clear();
        FightManager.BuffChanged -= OnBuffChanged;
    }

    private void OnBuffChanged(int roleid, int buffid, bool add)
    {
        // Only events for this cell's prop and for the user count, and the add flag turns owned on
        // or off.
        if (Data != null && Data.Id == buffid && UserManager.isOwner(roleid))
        {
            SetOwned(add);
        }
    }

    public void Clear()
    {
        Data = null;
        Name.text = string.Empty;
        Icon.mainTexture = null;
        if (BG != null)
        {
            BG.spriteName = Normal;
        }
        Owned.SetActive(false);
        bgObj.SetActive(false);
        prizeObj.SetActive(false);
    }

    public void SetOwned(bool own = true)
    {
        Owned.SetActive(own);
        if (BG != null)
        {
            // Owned cells switch to the highlight background sprite; others go back to the normal
            // one.
            BG.spriteName = own ? Select : Normal;
        }
    }

    private IEnumerator RenderTask()
    {
        yield return 0;
        // The icon uses the current window's loader and is read from Data after a one-frame wait.
        AssetLoader loader = WindowMgr.current.loader;
        string path = GameData.GetInitialPropPath(Data.icon);
        yield return loader.Load(path, true);
        Icon.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
