/*
 * A trigger region that swaps a warrior's footstep clip while he stands inside it. A static
 * per-role counter records how many such regions each role is in, so overlapping regions work
 * together. Entering counts up and applies the region's audio. Leaving counts down and restores
 * the map's step audio only once the count reaches zero and the warrior is alive. Clear empties
 * all counts.
 */
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.gclient;

[RequireComponent(typeof(Collider))]
public class ASpecialRegion : ATransparentArea
{
    public enum Type
    {
        Audio,
    }
    public Type type;

    /// <summary>
    /// This audio id is looked up through AudioTools.FromAudio when a warrior enters.
    /// </summary>
    public int param = 7;

    private static readonly Dictionary<int, int> audioRegions = new Dictionary<int, int>();
    public static void Clear()
    {
        audioRegions.Clear();
    }

    private static int Enter(int roleid)
    {
        int n;
        if (!audioRegions.TryGetValue(roleid, out n))
        {
            // A role seen for the first time starts at 0; every entry increases the count by one.
            n = 0;
        }
        audioRegions[roleid] = ++n;
        return n;
    }

    private static int Exit(int roleid)
    {
        int n;
        if (audioRegions.TryGetValue(roleid, out n))
        {
            n--;
            // The count never drops below zero: after one entry, two exits give 0 and then 0
            // again. A role with no entry returns 0 without being stored.
            if (n < 0) n = 0;
            // Stores the decreased count, so the returned n and the stored value match.
            audioRegions[roleid] = n;
        }
        return n;
    }

    public override void OnTriggerEnter(Collider c)
    {
        var user = GetActivator(c, false);
        if (user != null && type == Type.Audio)
        {
            Enter(user.roleid);
            StepAudio(user, param);
        }
        base.OnTriggerEnter(c);
    }

    public override void OnTriggerExit(Collider c)
    {
        // A dead warrior's exit counts too: his colliders are turned off when he dies.
        var user = NGUITools.FindInParents<Warrior>(c.gameObject);
        if (user != null && type == Type.Audio)
        {
            var n = Exit(user.roleid);
            // Example: entering regions A and B gives 2, leaving A gives 1 so B's sound stays, and
            // leaving B gives 0 so the map's sound returns.
            if (n <= 0 && user.alive)
            {
                StepAudio(user, client.DataPool.CurrentMap.stepAudio);
            }
        }
        base.OnTriggerExit(c);
    }



    private void StepAudio(Warrior warrior, int audioid)
    {
        var info = AudioTools.FromAudio(audioid);
        if (info != null && info.clip != null && (object)info != warrior.stepAudio)
        {
            StartCoroutine(StepAudio(warrior, info));
        }
    }

    private System.Collections.IEnumerator StepAudio(Warrior warrior, AudioArg audioArg)
    {
        // The step sound stops first, the clip is swapped one frame later, and it resumes only if
        // the warrior is running.
        warrior.PlayStepAudio(false, 0f);
        yield return 0;
        warrior.stepAudio.clip = audioArg.clip;
        warrior.PlayStepAudio(warrior.running, 0f);
    }
}
