/*
 * List row for one guild showing its name, member count, owner and icon, plus a flag when the row
 * has a flag texture.
 */
using UnityEngine;
using System.Collections;

using com.syvanex.society;
using com.syvanex.data;
using System.Globalization;

public class GuildListItem : BaseListItem<SocietyBriefInfo>
{
    public UITexture icon;
    public UITexture flag;
    public UILabel owner;
    public UILabel guildName;
    public UILabel memberCount;
    public UILabel status;

    protected override IEnumerator RenderTask()
    {
        guildName.text = data.name;
        // The invariant culture keeps the count free of locale-specific formatting.
        memberCount.text = data.count.ToString(CultureInfo.InvariantCulture);
        owner.text = data.ownername;

        // Both textures come from GetIconPath and load one after the other, so the flag waits
        // until the icon is in place.
        var path = CsGuildMgr.instance.GetIconPath(data.icon);
        var loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);

        Texture2D texture2D = AssetLoader.getResource<Texture2D>(path);
        icon.mainTexture = texture2D;

        if (flag != null)
        {
            path = CsGuildMgr.instance.GetIconPath(data.flag);
            yield return loader.Load(path, true);
            texture2D = AssetLoader.getResource<Texture2D>(path);
            flag.mainTexture = texture2D;
        }
    }

    public void OnDisable()
    {
        icon.mainTexture = null;
    }
}
