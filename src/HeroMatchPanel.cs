/*
 * Match room panel with a left and a right column of HeroMatchMember slots. Awake wires each
 * slot's empty placeholder to an invite dialog, allowed only on the local player's own side.
 * Render copies the side 1 and side 2 player collections into arrays and hands each one to
 * RenderMember. RenderMember fills slots in order and clears the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroMatchPanel : TableBasePanel
{
    public UILabel gm_time;
    public UILabel ob_person;
    public UILabel team_left;
    public UILabel team_right;
    public HeroMatchMember[] member_left;
    public HeroMatchMember[] member_right;
    public UIImageButton ready;

    protected override void Awake()
    {
        UIEventListener.Get(ready.gameObject).onClick += OnReady;
        foreach (var member in member_left)
        {
            UIEventListener.Get(member.empty).onClick += OnLeftEmpty;
        }
        foreach (var member in member_right)
        {
            UIEventListener.Get(member.empty).onClick += OnRightEmpty;
        }
    }

    private void OnReady(GameObject go)
    {
    }

    private void OnLeftEmpty(GameObject go)
    {
        // The left column is side 1, so only players on side 1 may invite into its empty slots;
        // OnRightEmpty applies the same rule for side 2.
        if (CurrentRoom.instance.selfSide == 1)
        {
            GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Room);
        }
    }

    private void OnRightEmpty(GameObject go)
    {
        if (CurrentRoom.instance.selfSide == 2)
        {
            GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Room);
        }
    }

    public override void Render()
    {
        base.Render();
        var localPlayers = CurrentRoom.instance.GetPlayers(1);
        var leftSidePlayers = new BattleSidePlayer[localPlayers.Count];
        localPlayers.CopyTo(leftSidePlayers, 0);
        RenderMember(member_left, leftSidePlayers);

        var remotePlayers = CurrentRoom.instance.GetPlayers(2);
        var rightSidePlayers = new BattleSidePlayer[remotePlayers.Count];
        remotePlayers.CopyTo(rightSidePlayers, 0);
        RenderMember(member_right, rightSidePlayers);
    }

    private static void RenderMember(HeroMatchMember[] members, BattleSidePlayer[] players)
    {
        // Only as many slots as both arrays allow are rendered, e.g. 5 slots with 3 players
        // renders slots 0 to 2, clears slots 3 and 4, and drops any players past the slot count.
        var num = Mathf.Min(members.Length, players.Length);
        for (int i = 0; i < num; i++)
        {
            members[i].Render(players[i]);
        }

        while (num < members.Length)
        {
            members[num++].Clear();
        }
    }
}
