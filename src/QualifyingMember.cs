/*
 * One slot of a rank team. It holds the RankPlayerInfo given by SetDataSource, and Render shows
 * that player's name, medals, VIP level, head icon, level and rank icon, or the NoPlayer label
 * when no data is set. While enabled, it redraws the rank icon on UserManager.RankChange if
 * UserManager.isOwner accepts the slot's role id. Clicking an empty slot opens the invite dialog
 * when RankManager.CanInvited allows it, and clicking another player's slot opens BattleRoomDialog
 * for that player.
 */
using System.Collections;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;

public class QualifyingMember : MonoBehaviour
{
    public UILabel NoPlayer;
    public PlayerCard player;

    public MedalStatics medalStatics;
    private RankPlayerInfo mData;

    public void SetDataSource(RankPlayerInfo data)
    {
        mData = data;
    }

    public void OnDisable()
    {
        // Disabling clears the slot, so SetDataSource must run again before the next Render.
        Clear();
        UserManager.RankChange -= OnRankChanged;
    }

    public void OnEnable()
    {
        UserManager.RankChange += OnRankChanged;
    }

    private void OnRankChanged()
    {
        if (mData != null && UserManager.isOwner(mData.roleid))
        {
            StartCoroutine(RenderRank());
        }
    }

    private IEnumerator RenderRank()
    {
        // Waits one frame before reading the rank.
        yield return 0;
        int rank = Rank;

        string path = CsRankMgr.instance.getRankIconPath(rank);
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);
        player.rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    public void Clear()
    {
        NGUITools.SetActive(player.ownerState.gameObject, false);
        player.gameObject.SetActive(false);
        NoPlayer.gameObject.SetActive(true);
        mData = null;
    }

    public IEnumerator Render()
    {
        if (mData == null)
        {
            Clear();
            yield break;
        }

        bool isOwner = RankManager.IsOwner(mData.roleid);
        if (isOwner)
        {
            player.ownerState.spriteName = "Icon_RoomCreator";
            NGUITools.SetActive(player.ownerState.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(player.ownerState.gameObject, false);
        }

        medalStatics.SetCount(UserManager.GetMetalCount(mData.medals));
        
        player.gameObject.SetActive(true);
        NoPlayer.gameObject.SetActive(false);

        player.playerName.text = mData.name;
        
        //add vip info block
        RenderVIPStatus(mData.vipstatus);

        string path = CsUserLogoMgr.instance.GetIconPath(mData.iconid);
        AssetLoader loader = WindowMgr.current.loader;
        // Each icon load yields, so the slot fills in stages: the head icon first, then the rank
        // icon.
        yield return loader.Load(path, true);
        
        Texture2D texture = AssetLoader.getResource<Texture2D>(path);
        player.head.mainTexture = texture;

        player.level.text = "LV." + mData.rank;
        NGUITools.SetActive(player.head.gameObject, true);

        int rank = Rank;
        path = CsRankMgr.instance.getRankIconPath(rank);
        loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);

        texture = AssetLoader.getResource<Texture2D>(path);
        player.rank.mainTexture = texture;
        NGUITools.SetActive(player.rank.gameObject, true);
    }

    private int Rank
    {
        get
        {
            // For a role id that UserManager.isOwner accepts, the live rank from userInfo.pro is
            // used when pro is set. For anyone else, or when pro is null, the stored mData.rank is
            // used.
            return UserManager.isOwner(mData.roleid) && UserManager.userInfo.pro != null ? UserManager.userInfo.pro.rank : mData.rank;
        }
    }

    public void Awake()
    {
        UIEventListener.Get(gameObject).onClick += Invite;
    }

    private void Invite(GameObject sender)
    {
        if (mData == null)
        {
            if (RankManager.CanInvited)
            {
                GiftPersonDialog.Show( RankManager.RankType == 0 ? GiftPersonDialog.Style.Qualifying : GiftPersonDialog.Style.Friendship );
            }
        }
        else if (mData.roleid != UserManager.GetUserId())
        {
            BattleRoomDialog dialog = DialogMgr.Load("BattleRoomDialog") as BattleRoomDialog;
            dialog.SetTarget(mData.roleid, true);
        }
    }

    private void RenderVIPStatus( int vipStatus )
    {
        if( player.vipLevel != null ){
            player.vipLevel.SetLevel( vipStatus, false, true );
        }
    }
}
