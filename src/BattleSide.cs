/*
 * BattleSide shows one side of a team battle room as a row of MemberSideItem slots. Awake wires
 * each slot's add button to moving the local player to this side, and each slot's player card to
 * opening a room dialog on that player. Render fills slots in order from a BattleSidePlayer array,
 * which pairs a role id with player info. In PvP it then pads with empty invite slots up to half
 * the room limit, and finally hides leftover active slots. onRoomMessage routes chat text to the
 * slot holding a given role id.
 */
using UnityEngine;
using com.syvanex.fight;
using com.syvanex.room;

public class BattleSidePlayer
{
    public int roleid;
    public PlayerInfo playerInfo;
}

/// <summary>
/// 雷　团战页面上的单边
/// </summary>
public class BattleSide : MonoBehaviour
{
    //单边成员数量
    private const int side = 2;

    //成员列表
    public MemberSideItem[] members;

    //边缘
    public int sideid;

    /// <summary>
    /// 将对象从 Hierarchy 视图中激活时调用。
    /// </summary>
    public void Awake()
    {
        foreach (var member in members)
        {
            UIEventListener.Get(member.addPlayer.gameObject).onClick += onChangeSide;
            UIEventListener.Get(member.playerCard.gameObject).onClick += onSetPlayer;
        }
    }

    /// <summary>
    /// 重置,先将所有成员设置为不可见，再通过Rendr激活
    /// </summary>
    public void Reset()
    {
        foreach (var member in members)
        {
            if (member != null)
            {
                NGUITools.SetActive(member.gameObject, false);
            }
        }
    }

    /// <summary>
    /// 设置玩家
    /// </summary>
    private void onSetPlayer(GameObject sender)
    {
        var memberSide = sender.transform.parent.GetComponent<MemberSideItem>();
        var id = UserManager.GetUserId();
        // Clicking your own card does nothing; only another player's card opens BattleRoomDialog
        // targeted at that role id.
        if (memberSide.roleid != id)
        {
            var dlg = (BattleRoomDialog)DialogMgr.Load("BattleRoomDialog");
            dlg.SetTarget(memberSide.roleid, false);
        }
    }

    /// <summary>
    /// 切换到这边
    /// </summary>
    private void onChangeSide(GameObject sender)
    {
        // A side change is requested only when the local player is currently on the other side, so
        // clicking your own side's add button is ignored.
        if (CurrentRoom.instance.selfSide != sideid)
        {
            FightManager.ChangeSide(sideid, CurrentRoom.instance.id);
        }
    }


    /// <summary>
    /// 更新单边
    /// </summary>
    public void Render(BattleSidePlayer[] players)
    {
        var limit = CurrentRoom.instance.playerLimits;
        //PVE 只有玩家，  PVP两边玩家各半
        if (!CurrentRoom.instance.IsPvE)
        {
            // In PvP each side gets half the room limit, e.g. playerLimits 8 gives 4 slots per
            // side; in PvE the limit is not used because the empty-slot pass below is skipped.
            limit /= side;
        }

        var i = 0;
        //渲染玩家
        foreach (var player in players)
        {
            // Players beyond the number of member slots are dropped rather than rendered.
            if (i >= members.Length)
            {
                break;
            }

            var member = members[i++];
            if (!member.gameObject.activeSelf)
            {
                NGUITools.SetActive(member.gameObject, true);
            }

            // The render coroutine runs on the member itself, so its texture loading stops if that
            // member is later deactivated.
            member.StartCoroutine(member.Render(player));
        }

        //渲染空位
        if (!CurrentRoom.instance.IsPvE)
        {
            // Pads with null renders, which show the invite button, e.g. limit 4 with 2 players
            // fills slots 2 and 3 as empty.
            while (i < limit && i < members.Length)
            {
                var member = members[i++];
                if (!member.gameObject.activeSelf)
                {
                    NGUITools.SetActive(member.gameObject, true);
                }

                member.StartCoroutine(member.Render(null));
            }
        }

        //隐藏多余的位置
        while (i < members.Length)
        {
            var member = members[i++];
            // Stops at the first inactive slot, which relies on active slots always being
            // contiguous from the front.
            if (!member.gameObject.activeSelf)
            {
                break;
            }

            NGUITools.SetActive(member.gameObject, false);
        }
    }

    public bool onRoomMessage(int roleId, string content)
    {
        foreach (var member in members)
        {
            // Empty slots carry roleid -1, so a real role id only matches an occupied slot;
            // returning false lets the caller try the other side.
            if (member.roleid == roleId)
            {
                member.chatObject.SetText(content);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 当行为变为禁用时此函数被调用。
    /// </summary>
    public void OnDisable()
    {
        // Deactivates slots from the front until the first already inactive one, the same
        // contiguity rule Render uses.
        int i = 0;
        while (i < members.Length)
        {
            var member = members[i++];
            if (!member.gameObject.activeSelf)
            {
                break;
            }

            NGUITools.SetActive(member.gameObject, false);
        }
    }
}
