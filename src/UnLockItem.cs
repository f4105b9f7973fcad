/*
 * Reward dialog announcing an unlocked item, with a button that opens the store. PrepareResources
 * loads the icon and sets the name, and Draw then applies the icon from itemPath along with the
 * level tag. OnDisable clears the texture, the path and the tag.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.data;

public class UnLockItem : BaseRewardDialog<int>
{
    public UILabel itemName;

    public UITexture itemTexture;

    public GameObject goShop;

    public UISprite levelTag;

    /// <summary>
    /// Set in PrepareResources and read in Draw, so Draw depends on that step having run for the
    /// same curData.
    /// </summary>
    string itemPath;

    public override void Awake()
    {
        base.Awake();
        Judger.GetLevelTag(transform, ref levelTag);
        UIEventListener.Get(goShop).onClick += onGoShop;
    }

    void onGoShop(GameObject sender)
    {
        WindowMgr.LoadWindow("StoreWindow");
        DialogMgr.Hide(this);
    }

    protected override IEnumerator PrepareResources()
    {
        Item item = GameData.instance.getItem(curData);
        if (item == null)
        {
            // Logs the unknown id and ends without loading, leaving itemPath unchanged.
            Debug.LogError("no such item " + curData);
            yield break;
        }
        AssetLoader loader = WindowMgr.current.loader;
        this.itemPath = GameData.instance.GetIconPath(item);
        itemName.text = item.name;
        yield return loader.Load(itemPath);
    }

    protected override void Draw()
    {
        Item item = GameData.instance.getItem(curData);
        // An unknown id (PrepareResources left early) has nothing to draw.
        if (item == null)
            return;
        Texture2D texture = AssetLoader.getResource<Texture2D>(itemPath);
        this.itemTexture.mainTexture = texture;
        Judger.SetLevelTag(levelTag, item.levelTag);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        this.itemTexture.mainTexture = null;
        itemPath = null;
        Judger.SetLevelTag(levelTag, null);
    }

}
