/*
 * Draws one day champion's name, VIP level, rank level and medal count, then loads the head icon
 * and the rank icon one after another.
 */
using System.Collections;
using UnityEngine;
using com.syvanex.user;

public class DayChampionListItem : BaseListItem<DayChampionData>
{
    public UITexture Head;

    public UITexture Rank;

    public UILabel Level;

    public UILabel Name;

    public VipLevel Vip;

    public MedalStatics Medals;

    protected override IEnumerator RenderTask()
    {
        Name.text = data.property.name;
        Vip.SetLevel(data.property.vipstatus, false);
        Level.text = string.Format("LV.{0}", data.property.rank);
        Medals.SetCount(UserManager.GetMetalCount(data.property.medals));
        AssetLoader loader = WindowMgr.current.loader;
        string path = CsUserLogoMgr.instance.GetIconPath(data.property.iconid);
        // The text is set before this first wait, so it is shown while the icons are still
        // loading.
        yield return loader.Load(path);
        Head.mainTexture = AssetLoader.getResource<Texture2D>(path);
        path = CsRankMgr.instance.getRankIconPath(data.property.rank);
        yield return loader.Load(path);
        Rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    protected void OnDisable()
    {
        // Both textures are cleared on disable and set again by the next render.
        Head.mainTexture = null;
        Rank.mainTexture = null;
    }
}
