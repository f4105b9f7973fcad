/*
 * One member slot in a BattleSide row, with an invite button and a player card. Render runs as a
 * coroutine: a null player puts the slot in invite state with roleid -1, and otherwise it fills
 * the card and then loads the head and rank textures in sequence. While enabled, the slot listens
 * for rank changes of the local user and refreshes its level and rank icon through RenderRank. The
 * chat bubble is hidden on both enable and disable.
 */
using com.syvanex.fight;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MemberSideItem : MonoBehaviour
{
    internal static readonly Color grayColor = new Color(0.39f, 0.39f, 0.39f, 1f);

    /// <summary>
    /// 玩家号，-1表示Invite
    /// </summary>
    public int roleid { get; private set; }

    public TeamChatMessage chatObject;
    public UIImageButton addPlayer;
    public PlayerCard playerCard;
    public MedalStatics medalGroup;

    /// <summary>
    /// 在对象变为启用和激活状态时此函数被调用。
    /// </summary>
    public void OnEnable()
    {
        UserManager.RankChange += OnRankChanged;
        if (chatObject != null)
        {
            chatObject.gameObject.SetActive(false);
        }
    }

    public void OnDisable()
    {
        UserManager.RankChange -= OnRankChanged;
        if (chatObject != null && chatObject.gameObject != null)
        {
            chatObject.gameObject.SetActive(false);
        }
    }

    private void OnRankChanged()
    {
        // Refreshes only the slot showing the local user, and only when their cached profile
        // exists, since its rank is read from there.
        if (UserManager.isOwner(roleid) && UserManager.userInfo.pro != null)
        {
            StartCoroutine(RenderRank(UserManager.userInfo.pro.rank));
        }
    }

    public IEnumerator Render(BattleSidePlayer player)
    {
        if (player == null)
        {
            // Both textures are cleared so a reused empty slot shows no stale pictures.
            playerCard.rank.mainTexture = playerCard.head.mainTexture = null;
            NGUITools.SetActive(playerCard.gameObject, false);
            NGUITools.SetActive(addPlayer.gameObject, true);
            roleid = -1;
            yield break;
        }
        roleid = player.roleid;

        // The owner gets the room-creator marker; every other player ends with the marker hidden,
        // including assistants, whose sprite is set but left inactive.
        var isOwner = CurrentRoom.instance.isOwner(player.roleid);
        //如果为房主，则显示房主标记
        if (isOwner)
        {
            playerCard.ownerState.spriteName = "Icon_RoomCreator";
            NGUITools.SetActive(playerCard.ownerState.gameObject, true);
        }
        //如果是协管员，则显示协管员标记
        else if (CurrentRoom.instance.CanInvited(player.roleid))
        {
            playerCard.ownerState.spriteName = "Icon_assistant";
			//不需要协管员的标记
			NGUITools.SetActive(playerCard.ownerState.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(playerCard.ownerState.gameObject, false);
        }

        medalGroup.gameObject.SetActive(true);
        // The medal count is derived from the player's medal data, and the medal group is shown
        // for every filled slot.
        medalGroup.SetCount(UserManager.GetMetalCount(player.playerInfo.prop.medals));

        playerCard.gameObject.SetActive(true);
        addPlayer.gameObject.SetActive(false);
        playerCard.playerName.gameObject.SetActive(true);

        playerCard.playerName.text = player.playerInfo.prop.name;
		//UI显示英雄名字
        playerCard.playerName.color = UserManager.isOwner(player.roleid) ? Colors.Hero : Color.white;
        playerCard.level.text = string.Format("LV.{0}", player.playerInfo.prop.rank);
        playerCard.vipLevel.SetLevel(player.playerInfo.prop.vipstatus, false, true);

        var ready = CurrentRoom.instance.isReady(player.playerInfo);
        playerCard.ready.gameObject.SetActive(ready);

        if (playerCard.monthCard != null)
        {
            // Any monthcard value above 0 shows the badge; the check is skipped on cards built
            // without one.
            playerCard.monthCard.SetActive(player.playerInfo.prop.monthcard>0);
        }

        var path = CsUserLogoMgr.instance.GetIconPath(player.playerInfo.prop.iconid);
        var loader = WindowMgr.current.loader;
        // The head texture is assigned before the rank load starts, so the face can appear while
        // the rank icon is still loading.
        yield return loader.Load(path, true);
        var texture = AssetLoader.getResource<Texture2D>(path);

        playerCard.head.mainTexture = texture;
        NGUITools.SetActive(playerCard.head.gameObject, true);
        //自己的rank更新由属性变更消息另外进行，此处取用缓存数据
        int rank = UserManager.isOwner(player.roleid) && UserManager.userInfo.pro != null ? UserManager.userInfo.pro.rank : player.playerInfo.prop.rank;
        // For the local user the cached profile rank is used when present, because OnRankChanged
        // keeps that value current.
        path = CsRankMgr.instance.getRankIconPath(rank);
        yield return loader.Load(path, true);
        texture = AssetLoader.getResource<Texture2D>(path);
        playerCard.rank.mainTexture = texture;
        NGUITools.SetActive(playerCard.rank.gameObject, true);
    }

    private IEnumerator RenderRank(int rank)
    {
        // Waits one frame, then writes the level text in the same LV format Render uses and swaps
        // in the icon for the new rank.
        yield return 0;
        playerCard.level.text = string.Format("LV.{0}", rank);
        var path = CsRankMgr.instance.getRankIconPath(rank);
        var loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);
        playerCard.rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
