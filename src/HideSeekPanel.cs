/*
 * Hide-and-seek room panel built from two BattleSide rows. Render copies side 1 players into the
 * police row and side 2 players into the terrist row. Room chat is offered to the police row first
 * and goes to the terrist row only if no police slot holds that role id.
 */
using com.syvanex.data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 躲猫猫
/// </summary>
public class HideSeekPanel : TablePanel
{
    public BattleSide police; //警方
    public BattleSide terrist; //匪徒

    public override void Render()
    {
        base.Render();

        var leftSidePlayers = CurrentRoom.instance.GetPlayers(1);
        var leftPlayers = new BattleSidePlayer[leftSidePlayers.Count];
        leftSidePlayers.CopyTo(leftPlayers, 0);
        police.Render(leftPlayers);

        var rightSidePlayers = CurrentRoom.instance.GetPlayers(2);
        var rightPlayers = new BattleSidePlayer[rightSidePlayers.Count];
        rightSidePlayers.CopyTo(rightPlayers, 0);
        terrist.Render(rightPlayers);
    }

    protected override void onRoomMessage(int roleid, string content)
    {
        if (!police.onRoomMessage(roleid, content))
        {
            terrist.onRoomMessage(roleid, content);
        }
    }
}
