/*
 * Coroutine that writes the local player's score and the current game mode's name, and stops at
 * once when there is no fight detail yet.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class RewardHead : MonoBehaviour
{
    public UILabel level;
    public UILabel score;
    public UILabel gameMode;

    public IEnumerator Render()
    {
        var detail = CurrentRoom.selfFightDetail;
        if (detail == null)
        {
            yield break;
        }
        
        score.text = detail.score.ToString(CultureInfo.InvariantCulture);
        gameMode.text = CsGameRuleMgr.instance.getMode(CurrentRoom.instance.gamemode).name;
    }
}
