/*
 * List row for a player in the guild invitation list. It shows the player's name and a rank icon
 * chosen from the player's rank, loaded through the current window's loader and released on
 * disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.syvanex.data;
using com.syvanex.chart;

public class GuildInvitationItem : BaseListItem<FriendStatus>
{
    public UILabel playerName;
    public UITexture rank;
    protected override IEnumerator RenderTask()
    {
        playerName.text = data.property.name;
        var path = CsRankMgr.instance.getRankIconPath(data.property.rank);
        var loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);

        Texture2D texture2D = AssetLoader.getResource<Texture2D>(path);
        rank.mainTexture = texture2D;

    }

    public void OnDisable()
    {
        rank.mainTexture = null;
    }
}
