/*
 * Draws one timed item row: its name, the time left on the depot copy formatted into text 508, its
 * icon and its level tag.
 */
using System.Collections;
using com.syvanex.item;
using UnityEngine;

public class TimeLimitListItem : BaseListItem<IntWraper>
{
    public UITexture iIcon;

    public UILabel iName;

    public UILabel iRemain;

    public UISprite levelTag;

    public override void Awake()
    {
        base.Awake();
        // Fills levelTag by reference from under the icon's parent.
        Judger.GetLevelTag(iIcon.transform.parent, ref levelTag);
    }

    protected override IEnumerator RenderTask()
    {
        com.syvanex.data.Item item = GameData.instance.getItem(data);
        iName.text = GameData.ItemName(item, false);

        Item gitem = DepotManager.GetDynamic(data);
        iRemain.text = TextPool.Get(508, ActivityManager.FormatLeftTime(gitem.desttime));
        
        string path = GameData.instance.GetIconPath(item);
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        iIcon.mainTexture = AssetLoader.getResource<Texture2D>(path);
        // The level tag is set only after the icon has loaded.
        Judger.SetLevelTag(levelTag, item.levelTag);
        yield return 0;
    }
}
