/*
 * Sets this hand up from its bio property row (rate, range, fan angle, attack speed, sounds) and,
 * when the warrior's skill has a rage speed bonus, eases the main and friend-mark cameras' field
 * of view each time preparing switches on or off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using client.data;

public class ABiochemHand : ABaseHand
{
    private const float ZoomTime = 0.5f;

    public override int PrepareType
    {
        get { return (int)PreparationType.BIOHAND; }
    }
    protected override void Synch(int id)
    {
        base.Synch(id);
        var bioprop = GameData.instance.GetBioProperty(id);
        // Without a row for id, these fields keep their earlier values.
        if (bioprop != null)
        {
            speed = bioprop.atkRate;
            range = bioprop.range;
            fanAngle = bioprop.fanAngle;
            fireDuration = bioprop.atkSpeed;
            takeAudio = AudioTools.FromAudio(bioprop.takeAudio);
            bodyAudio = AudioTools.FromAudio(bioprop.bodyAudio);
            wallAudio = AudioTools.FromAudio(bioprop.wallAudio);
            fireAudio = AudioTools.FromAudio(bioprop.fireAudio);
        }
    }

    public override void Prepare(bool enable, bool acc = false/*ignored*/)
    {
        if (PrepareEnabled != enable)
        {
            PrepareEnabled = enable;
            if (warrior.skillInfo != null && warrior.skillInfo.rageSpeedPlus > 0)
            {
                StartCoroutine(FovTask(enable));
            }
        }
    }
    protected int fovIndex;
    protected IEnumerator FovTask(bool sight)
    {
        // Each new zoom raises fovIndex, which ends any older zoom's loop and keeps it from
        // snapping afterwards.
        int tmpIndex = ++fovIndex;
        float fovdest = 45f + (sight ? 50f : 0);
        // Half a second per 50 degrees: 45 to 95 takes 0.5 s; a camera already at the target gives
        // 0, so the loop is skipped and it snaps.
        float duration = Mathf.Abs((Camera.main.fieldOfView - fovdest) * 0.5f / 50f);
        float surplusTime = duration;
        while (tmpIndex == fovIndex && surplusTime > 0)
        {
            float fov = Mathf.Lerp(Camera.main.fieldOfView, fovdest, 1 - surplusTime / duration);
            Camera.main.fieldOfView = fov;
            if (Warrior.FriendMarkCamera != null)
                Warrior.FriendMarkCamera.fieldOfView = fov;
            yield return 0;
            surplusTime -= Time.deltaTime;
        }
        if (tmpIndex == fovIndex)
        {
            Camera.main.fieldOfView = fovdest;
            if (Warrior.FriendMarkCamera != null)
                Warrior.FriendMarkCamera.fieldOfView = fovdest;
        }
    }
}
