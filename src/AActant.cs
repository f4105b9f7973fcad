/*
 * Runs a timed lifecycle for a spawned actant: Startup resets the clock and calls Enter, then
 * FixedUpdate moves it through perform, leave and expire phases against lifeTime, inTime and
 * outTime. Subclasses supply the timings, score and state, and override the phase hooks. When hp
 * drops to zero, the next fixed step plays the death effect, audio and Impact, then Expire
 * unregisters the role from RangeServer and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AActant : Antiknock
{
    public int posid { get; set; }
    public virtual int hpBuff { get { return 0; } }
    public virtual int ammoBuff { get { return 0; } }
    public virtual int timeBuff { get { return 0; } }
    /// <summary>
    /// Picks one entry of gunids at random; Random.Range with ints excludes the upper bound, so
    /// every index from 0 to Count-1 can come up, and an empty list yields 0.
    /// </summary>
    public virtual int gunGain { get { return gunids.Count > 0 ? gunids[Random.Range(0, gunids.Count)] : 0; } }
    public override bool alive { get { return hp > 0; } }
    protected virtual int explodeScope { get { return 0; } }
    protected virtual int flareTime { get { return 0; } }
    protected virtual int audioid { get { return 0; } }
    protected virtual int effectid { get { return 0; } }
    public abstract int score { get; }
    protected virtual IList<int> gunids { get { return null; } }
    public abstract int state { get; }
    protected abstract float lifeTime { get; }
    protected abstract float inTime { get; }
    protected abstract float outTime { get; }
    private bool startup;
    private bool performing;
    private bool leaving;
    private float elapse;

    /// <summary>
    /// Trace with lifeTime 10, inTime 1, outTime 2: Perform(7) at elapse 1, Leave(about 2) at
    /// elapse 8, Expire at 10. Nothing runs before Startup.
    /// </summary>
    protected void FixedUpdate()
    {
        if (!startup) return;
        // Death takes priority over the timers, so a killed actant expires on the very next step.
        if (!alive)
        {
            Effects(); Audios(); Impact();
            Expire();
            return;
        }
        elapse += Time.deltaTime;
        if (elapse >= lifeTime)
        {
            Expire();
            return;
        }
        // The leaving flag ensures Leave fires once; the early return skips the Perform check on
        // that step.
        if (elapse >= lifeTime - outTime && !leaving)
        {
            Leave(lifeTime - elapse);
            return;
        }
        // Perform receives the time left before the leave window begins; overrides must call base
        // so the flag is set, otherwise Perform repeats every step.
        if (elapse >= inTime && !performing)
        {
            Perform(lifeTime - elapse - outTime);
        }
    }
    /// <summary>
    /// start performing in by given time progress
    /// </summary>
    public void Startup()
    {
        startup = true;
        elapse = 0;
        Enter(inTime);
    }
    /// <summary>
    /// destroy the gameobject
    /// </summary>
    public void Dispose()
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }
    /// <summary>
    /// Jumps the clock into the second half of the leave window; with lifeTime 10 and outTime 2
    /// elapse becomes 9, so Leave gets about 1 second before Expire.
    /// </summary>
    public void Away()
    {
        elapse = lifeTime - outTime * 0.5f;
    }
    protected virtual void Enter(float time)
    {
    }
    protected virtual void Leave(float time)
    {
        leaving = true;
        // Leaving stops every coroutine on this behaviour, including any that Enter or Perform
        // started.
        StopAllCoroutines();
    }
    protected virtual void Perform(float time)
    {
        performing = true;
    }
    protected virtual void Expire()
    {
        RangeServer.Instance.Remove(roleid);
        Dispose();
    }
    protected virtual void Effects()
    {
        // An empty or null effect path means this actant has no death effect.
        string path = EffectConfigs.Instance.GetFightEffect(effectid);
        if (string.IsNullOrEmpty(path)) return;
        var prototype = ACache.GetPrototype(path);
        Instantiate(prototype, trans.position, Quaternion.identity);
    }
    protected virtual void Audios()
    {
        var arg = AudioTools.FromAudio(audioid);
        if (arg != null && arg.clip != null)
            AudioManager.PlayAudio(arg.clip, trans.position, arg.volume, true, false);
    }
    protected virtual void Impact()
    {
    }
}
