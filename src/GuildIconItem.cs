/*
 * List row showing one clan icon: RenderTask loads the texture through the current window's
 * loader, and OnDisable drops it.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.data;

public class GuildIconItem : BaseListItem<ClanIcon>
{
    public UITexture icon;
    [HideInInspector]
    public int iconId = 0;

    protected override IEnumerator RenderTask()
    {
        var path = CsGuildMgr.instance.GetIconPath(data.id);
        var loader = WindowMgr.current.loader;
        // The texture is fetched only after the load has finished.
        yield return loader.Load(path, true);

        Texture2D texture = AssetLoader.getResource<Texture2D>(path);
        icon.mainTexture = texture;
    }

    public void OnDisable()
    {
        icon.mainTexture = null;
    }


}
