/*
 * Countdown audio for bomb mode: it enables itself only in BombKill, starts from the rule's blast
 * time, and ticks or fires only once the bomb is planted.
 */
using UnityEngine;
using client;

public class AAudioTimer : TimeAudio
{
    protected override void Awake()
    {
        base.Awake();
        enabled = DataPool.GameMode == GameMode.BombKill;
        if (enabled)
        {
            startTime = DataPool.CurrentGameRule.boomBlastTime;
        }
    }
    protected override bool IsDueTime
    {
        get { return base.IsDueTime && Status.BombPlanted; }
    }

    protected override bool InTickTime
    {
        get { return base.InTickTime && Status.BombPlanted; }
    }
}
