/*
 * One member slot. Render stores the member info and shows its name, level and VIP level, then
 * starts a coroutine that loads the head icon and then the rank icon. Clear hides the player view,
 * shows the optional empty placeholder, blanks text and textures and drops Info. Disabling the
 * slot clears it.
 */
using System.Collections;

using UnityEngine;


public class MatchCommonMember : MonoBehaviour {

    public GameObject nonPlayer; // can be null
    public GameObject playerInfo;
    public UITexture head;
    public UITexture rank;
    public UILabel mname;
    public UILabel level;
    public VipLevel vip;

    /// <summary>
    /// Info is null whenever the slot is empty, both before the first Render and after any Clear.
    /// </summary>
    public com.syvanex.society.LeagueMemberInfo Info { get; private set; }
    /// <summary>
    /// RoleId falls back to -1 when the slot is empty, which callers can test against 0.
    /// </summary>
    public int RoleId { get { return Info != null ? Info.id : -1; } }

    protected void OnDisable() {
        Clear();
    }

    public void Render(com.syvanex.society.LeagueMemberInfo info) {
        Info = info;

        playerInfo.SetActive(true);
        if (nonPlayer != null) {
            nonPlayer.SetActive(false);
        }
        mname.text = info.name;
        // The level label shows the member's rank field. For example, rank 12 displays as "LV.12".
        level.text = string.Format("LV.{0}", info.rank);
        vip.SetLevel(info.viplevel);

        // Icons load after the text is set, and the coroutine reads Info rather than the argument.
        StartCoroutine(RenderTask());
    }

    public void Clear() {
        playerInfo.SetActive(false);
        if (nonPlayer != null) {
            nonPlayer.SetActive(true);
        }
        head.mainTexture = null;
        rank.mainTexture = null;
        mname.text = level.text = string.Empty;
        vip.SetLevel(0);
        Info = null;
    }

    /// <summary>
    /// The head icon is loaded and assigned before the rank icon load starts, with both using the
    /// current window's loader.
    /// </summary>
    private IEnumerator RenderTask() {
        string path = CsUserLogoMgr.instance.GetIconPath(Info.icon);
        var loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        head.mainTexture = AssetLoader.getResource<Texture2D>(path);

        path = CsRankMgr.instance.getRankIconPath(Info.rank);
        yield return loader.Load(path);
        rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
