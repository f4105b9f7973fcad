/*
 * MatchPlayerInfo carries one player's display data, and MatchCreditMember shows it in a slot as
 * either a player card or a placeholder. Setting Data and running the Render coroutine fills the
 * name, VIP level and medal count. It then loads the head icon and then the rank icon, one after
 * the other, through the current window's AssetLoader. A null Data shows the placeholder instead.
 * Clicking an empty slot opens the room invite dialog. Disabling the slot clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchPlayerInfo
{
    public int roleid;
    public int rank;
    public string name;
    public int iconid;
    public Dictionary<int, int> medals;
    public int vipstatus;
}

public class MatchCreditMember : MonoBehaviour
{
    public GameObject NoPlayer;
    public PlayerCard player;
    public MedalStatics medalStatics;

    public MatchPlayerInfo Data { get; set; }

    protected void Awake()
    {
        UIEventListener.Get(gameObject).onClick += Invite;
    }

    protected void OnDisable()
    {
        Clear();
    }

    protected void OnEnable()
    {
        
    }

    IEnumerator RenderRank()
    {
        // Waits one frame before it reads Rank and loads the icon.
        yield return 0;
        int rank = Rank;
        string path = CsRankMgr.instance.getRankIconPath(rank);
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        player.rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    public void Clear()
    {
        player.gameObject.SetActive(false);
        NoPlayer.gameObject.SetActive(true);
        Data = null;
    }

    public IEnumerator Render()
    {
        // A slot with no data falls back to the placeholder, so callers may render empty slots
        // too.
        if (Data == null)
        {
            Clear();
            yield break;
        }

        medalStatics.SetCount(UserManager.GetMetalCount(Data.medals));
        
        player.gameObject.SetActive(true);
        NoPlayer.gameObject.SetActive(false);

        player.playerName.text = Data.name;
        RenderVIPStatus(Data.vipstatus);

        string path = CsUserLogoMgr.instance.GetIconPath(Data.iconid);
        AssetLoader loader = WindowMgr.current.loader;
        // Each texture is fetched only after its Load finishes, and the head icon is shown before
        // the rank icon load starts.
        yield return loader.Load(path);
        Texture2D texture = AssetLoader.getResource<Texture2D>(path);
        player.head.mainTexture = texture;
        NGUITools.SetActive(player.head.gameObject, true);

        int rank = Rank;
        path = CsRankMgr.instance.getRankIconPath(rank);
        loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        texture = AssetLoader.getResource<Texture2D>(path);
        player.rank.mainTexture = texture;
        NGUITools.SetActive(player.rank.gameObject, true);
    }

    /// <summary>
    /// For the local user, when a profile is present, the rank comes from UserManager.userInfo.pro
    /// rather than from Data. Otherwise Data.rank is used.
    /// </summary>
    int Rank
    {
        get { return UserManager.isOwner(Data.roleid) && UserManager.userInfo.pro != null ? UserManager.userInfo.pro.rank : Data.rank; }
    }

    void Invite(GameObject sender)
    {
        // Only empty slots open the invite dialog.
        if (Data == null)
            GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Room);
    }

    private void RenderVIPStatus(int vipStatus)
    {
        // vipLevel is optional on the card, so the level is set only when one is assigned.
        if (player.vipLevel != null)
        {
            player.vipLevel.SetLevel(vipStatus);
        }
    }
}
