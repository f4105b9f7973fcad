/*
 * Blends looping locomotion clips from a forward speed and a sideways speed. A state is built with
 * a Locomation, which supplies move_state, the weight curves, the direction mode and the move
 * type. Initialize is called once with the Animation to cache the clips. Update is then called
 * with signed speeds, and Stop silences the clips. Each Update zeroes the target weights, fills in
 * the ones for the dominant axis, then eases the smoothed weights toward those targets and writes
 * them to the clips, disabling any that are faint.
 */
using UnityEngine;

internal abstract class MoveState
{
    protected MoveState()
    {
    }

    internal static string Format(string name, int state)
    {
        // State 0 or less uses the base name. Example: ("Walk_Front", 2) gives "Walk_Front_2".
        return (state <= 0) ? name : string.Format("{0}_{1}", name, state);
    }

    /// <summary>
    /// Caches the AnimationState for each slot. It must run before Update or Stop, which index that
    /// cache.
    /// </summary>
    internal abstract void Initialize(Animation anim);

    /// <summary>
    /// speedF is forward speed, negative for backward. speedH is sideways speed, negative for left.
    /// The sign picks the clip; the magnitude drives the weight and the clip speed.
    /// </summary>
    internal abstract void Update(float speedF, float speedH);

    internal abstract void Stop();

    internal float weight = 1f;
}
/// <summary>
/// Crouching blend: one idle clip and four directional walk clips, with no run clips.
/// </summary>
internal class CrouchState : MoveState
{
    private const int IDLE = 0;

    private const int FRONT = 1;

    private const int BACK = 2;

    private const int LEFT = 3;

    private const int RIGHT = 4;

    /// <summary>
    /// Speed at which a crouch clip plays at its normal rate. Example: a speed of 3.5 plays it at
    /// 2x.
    /// </summary>
    private const float SPEED_WALK = 1.75f;

    private readonly Locomation loc;

    /// <summary>
    /// Index order: idle, front, back, left, right. All five clips must exist, because Update and
    /// Stop use them without null checks.
    /// </summary>
    private readonly AnimationState[] animStates = new AnimationState[5];

    /// <summary>
    /// Target weights, rebuilt from zero on every Update.
    /// </summary>
    private readonly float[] animWeights = new float[5];

    /// <summary>
    /// Smoothed weights that carry over between calls. They start at 0, so the first Update fades
    /// the clips in.
    /// </summary>
    private readonly float[] currentWeights = new float[5];

    public CrouchState(Locomation loc)
    {
        this.loc = loc;
    }

    internal override void Initialize(Animation anim)
    {
        // Idle has no move_state variant; the four walk clips take the variant suffix from Format.
        this.animStates[IDLE] = anim["CrouchIdle"];
        this.animStates[FRONT] = anim[MoveState.Format("CrouchWalk_Front", this.loc.move_state)];
        this.animStates[BACK] = anim[MoveState.Format("CrouchWalk_Back", this.loc.move_state)];
        this.animStates[LEFT] = anim[MoveState.Format("CrouchWalk_Left", this.loc.move_state)];
        this.animStates[RIGHT] = anim[MoveState.Format("CrouchWalk_Right", this.loc.move_state)];
        AnimationState[] array = this.animStates;
        for (int i = 0; i < array.Length; i++)
        {
            AnimationState animationState = array[i];
            if (animationState != null)
            {
                animationState.wrapMode = WrapMode.Loop;
            }
        }
    }

    internal override void Update(float speedF, float speedH)
    {
        // Magnitudes decide which axis dominates and set the weights; the signs are only used to
        // pick the clip.
        float absF = Mathf.Abs(speedF);
        float absH = Mathf.Abs(speedH);
        for (int i = 0; i < this.animWeights.Length; i++)
        {
            this.animWeights[i] = 0f;
        }
        // No movement gives full idle weight.
        if (absF < 1E-05f && absH < 1E-05f)
        {
            this.animWeights[IDLE] = 1f;
        }
        else
        {
            // Only the dominant axis drives the blend. The idle weight is the remainder of the
            // curve value.
            if (absF > absH)
            {
                // Example: with a curve value of 0.7 at a forward speed of 3.5, the targets are
                // idle 0.3 and front 0.7, and the front clip plays at 2x.
                float weightF = this.loc.crouchWalkCurve.Evaluate(absF);
                this.animWeights[IDLE] = 1f - weightF;
                if (speedF > 0f)
                {
                    this.animWeights[FRONT] = weightF;
                    this.animStates[FRONT].speed = speedF / CrouchState.SPEED_WALK;
                }
                else
                {
                    this.animWeights[BACK] = weightF;
                    // The back clip takes the magnitude, so it plays forward in time at a positive
                    // speed.
                    this.animStates[BACK].speed = absF / CrouchState.SPEED_WALK;
                }
            }
            else
            {
                // Equal axis speeds land here, so a diagonal with equal speeds plays a side clip.
                float weightH = this.loc.crouchWalkCurve.Evaluate(absH);
                this.animWeights[IDLE] = 1f - weightH;
                if (speedH > 0f)
                {
                    this.animWeights[RIGHT] = weightH;
                    this.animStates[RIGHT].speed = speedH / CrouchState.SPEED_WALK;
                }
                else
                {
                    this.animWeights[LEFT] = weightH;
                    this.animStates[LEFT].speed = absH / CrouchState.SPEED_WALK;
                }
            }
        }
        for (int j = 0; j < this.animWeights.Length; j++)
        {
            // Weights ease 20% toward their target on each call, so the smoothing depends on call
            // rate. Example: from 0 toward 1 gives 0.2, then 0.36.
            this.currentWeights[j] = Mathf.Lerp(this.currentWeights[j], this.animWeights[j], 0.2f);
            // Every slot is written each call, including those whose target is 0, so clips fade
            // out as well as in.
            this.animStates[j].weight = this.currentWeights[j];
            // States whose weight is 0.01 or less are disabled, so they cost nothing and add no
            // pose.
            bool enabled = this.currentWeights[j] > 0.01f;
            this.animStates[j].enabled = enabled;
        }
    }

    /// <summary>
    /// Only the clips are cleared; currentWeights keep their values, so the next Update eases from
    /// where they were.
    /// </summary>
    internal override void Stop()
    {
        for (int i = 0; i < this.animWeights.Length; i++)
        {
            this.animStates[i].weight = 0f;
            this.animStates[i].enabled = false;
        }
    }
}
/// <summary>
/// Standing blend: idle plus walk and run clips in four directions. Missing clips are allowed,
/// since every use is null-checked.
/// </summary>
internal class WalkRunState : MoveState
{
    private const int IDLE = 0;

    private const int WALK_FRONT = 1;

    private const int RUN_FRONT = 2;

    private const int WALK_BACK = 3;

    private const int RUN_BACK = 4;

    private const int WALK_LEFT = 5;

    private const int RUN_LEFT = 6;

    private const int WALK_RIGHT = 7;

    private const int RUN_RIGHT = 8;

    /// <summary>
    /// At a speed of 2.5 the walk clip plays at 1x. At a speed of 5 the run clip plays at 1x and
    /// the walk clip at 2x.
    /// </summary>
    private const float SPEED_WALK = 2.5f;

    private const float SPEED_RUN = 5f;

    private readonly Locomation loc;

    /// <summary>
    /// Index order: idle, then walk and run pairs for front, back, left and right.
    /// </summary>
    private readonly AnimationState[] animStates = new AnimationState[9];

    /// <summary>
    /// Target weights, rebuilt from zero on every Update.
    /// </summary>
    private readonly float[] animWeights = new float[9];

    /// <summary>
    /// Smoothed weights that carry over between calls and are reset by Stop.
    /// </summary>
    private readonly float[] currentWeights = new float[9];

    public WalkRunState(Locomation loc)
    {
        this.loc = loc;
    }

    internal override void Initialize(Animation anim)
    {
        // Idle has no move_state variant; every walk and run clip takes the variant suffix from
        // Format.
        this.animStates[IDLE] = anim["Idle"];
        this.animStates[WALK_FRONT] = anim[MoveState.Format("Walk_Front", this.loc.move_state)];
        this.animStates[RUN_FRONT] = anim[MoveState.Format("Run_Front", this.loc.move_state)];
        this.animStates[WALK_BACK] = anim[MoveState.Format("Walk_Back", this.loc.move_state)];
        this.animStates[RUN_BACK] = anim[MoveState.Format("Run_Back", this.loc.move_state)];
        this.animStates[WALK_LEFT] = anim[MoveState.Format("Walk_Left", this.loc.move_state)];
        this.animStates[RUN_LEFT] = anim[MoveState.Format("Run_Left", this.loc.move_state)];
        this.animStates[WALK_RIGHT] = anim[MoveState.Format("Walk_Right", this.loc.move_state)];
        this.animStates[RUN_RIGHT] = anim[MoveState.Format("Run_Right", this.loc.move_state)];
        // Without a run-back clip, the walk-back clip is used for both back slots.
        if (this.animStates[RUN_BACK] == null)
        {
            this.animStates[RUN_BACK] = this.animStates[WALK_BACK];
        }
        AnimationState[] array = this.animStates;
        for (int i = 0; i < array.Length; i++)
        {
            AnimationState animationState = array[i];
            if (animationState != null)
            {
                animationState.wrapMode = WrapMode.Loop;
            }
        }
    }

    /// <summary>
    /// Weights come from walkCurve and runSpeedCurve evaluated at the dominant speed, then Normlize
    /// adjusts them by moveType before they are stored and the clip speeds are set.
    /// </summary>
    internal override void Update(float speedF, float speedH)
    {
        float absF = Mathf.Abs(speedF);
        float absH = Mathf.Abs(speedH);
        for (int i = 0; i < this.animWeights.Length; i++)
        {
            this.animWeights[i] = 0f;
        }
        // Free direction picks the clip pair by the dominant axis. Any other direction mode always
        // uses the front and back pairs.
        if (this.loc.dir == Locomation.Direction.FreeDirection)
        {
            if (absF > absH)
            {
                // Both curves read the same speed, so the walk and run weights are two views of
                // one magnitude.
                float walkWeight = this.loc.walkCurve.Evaluate(absF);
                float runWeight = this.loc.runSpeedCurve.Evaluate(absF);
                // Normlize may overwrite absF, so the clip speeds below use the speed it forces.
                // Example: in Walk mode the speed becomes 2.5, giving a walk clip speed of 1.
                float idleWeight = this.Normlize(ref walkWeight, ref runWeight, ref absF, ref absH);
                if (speedF > 0f)
                {
                    this.animWeights[WALK_FRONT] = walkWeight;
                    this.animWeights[RUN_FRONT] = runWeight;
                    this.animWeights[IDLE] = idleWeight;
                    if (this.animStates[WALK_FRONT] != null)
                    {
                        this.animStates[WALK_FRONT].speed = absF / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[RUN_FRONT] != null)
                    {
                        this.animStates[RUN_FRONT].speed = absF / WalkRunState.SPEED_RUN;
                    }
                }
                else
                {
                    this.animWeights[WALK_BACK] = walkWeight;
                    this.animWeights[RUN_BACK] = runWeight;
                    this.animWeights[IDLE] = idleWeight;
                    if (this.animStates[WALK_BACK] != null)
                    {
                        this.animStates[WALK_BACK].speed = absF / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[RUN_BACK] != null)
                    {
                        this.animStates[RUN_BACK].speed = absF / WalkRunState.SPEED_RUN;
                    }
                }
            }
            else
            {
                // Equal axis speeds land here. Normlize may also replace absH, which then sets the
                // clip speeds. Example: in Run mode at absH 1, the speed becomes 5, so the right
                // walk clip plays at 2x and the right run clip at 1x.
                float sideWalkWeight = this.loc.walkCurve.Evaluate(absH);
                float sideRunWeight = this.loc.runSpeedCurve.Evaluate(absH);
                this.animWeights[IDLE] = this.Normlize(ref sideWalkWeight, ref sideRunWeight, ref absF, ref absH);
                if (speedH > 0f)
                {
                    this.animWeights[WALK_RIGHT] = sideWalkWeight;
                    this.animWeights[RUN_RIGHT] = sideRunWeight;
                    if (this.animStates[WALK_RIGHT] != null)
                    {
                        this.animStates[WALK_RIGHT].speed = absH / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[RUN_RIGHT] != null)
                    {
                        this.animStates[RUN_RIGHT].speed = absH / WalkRunState.SPEED_RUN;
                    }
                }
                else
                {
                    this.animWeights[WALK_LEFT] = sideWalkWeight;
                    this.animWeights[RUN_LEFT] = sideRunWeight;
                    if (this.animStates[WALK_LEFT] != null)
                    {
                        this.animStates[WALK_LEFT].speed = absH / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[RUN_LEFT] != null)
                    {
                        this.animStates[RUN_LEFT].speed = absH / WalkRunState.SPEED_RUN;
                    }
                }
            }
        }
        else
        {
            // In locked-direction mode the larger axis drives the blend, and it is always shown as
            // front or back.
            float absMax = (absF <= absH) ? absH : absF;
            float lockedWalkWeight = this.loc.walkCurve.Evaluate(absMax);
            float lockedRunWeight = this.loc.runSpeedCurve.Evaluate(absMax);
            // absMax is passed as both speeds, so if Normlize forces a speed, absMax takes it.
            // Example: in Walk mode at 3, absMax becomes 2.5 and the walk clip plays at 1x.
            float lockedIdleWeight = this.Normlize(ref lockedWalkWeight, ref lockedRunWeight, ref absMax, ref absMax);
            // A speedF of 0 or less, including purely sideways motion, picks the back clips.
            if (speedF > 0f)
            {
                this.animWeights[WALK_FRONT] = lockedWalkWeight;
                this.animWeights[RUN_FRONT] = lockedRunWeight;
                this.animWeights[IDLE] = lockedIdleWeight;
                if (this.animStates[WALK_FRONT] != null)
                {
                    this.animStates[WALK_FRONT].speed = absMax / WalkRunState.SPEED_WALK;
                }
                if (this.animStates[RUN_FRONT] != null)
                {
                    this.animStates[RUN_FRONT].speed = absMax / WalkRunState.SPEED_RUN;
                }
            }
            else
            {
                this.animWeights[WALK_BACK] = lockedWalkWeight;
                this.animWeights[RUN_BACK] = lockedRunWeight;
                this.animWeights[IDLE] = lockedIdleWeight;
                if (this.animStates[WALK_BACK] != null)
                {
                    this.animStates[WALK_BACK].speed = absMax / WalkRunState.SPEED_WALK;
                }
                if (this.animStates[RUN_BACK] != null)
                {
                    this.animStates[RUN_BACK].speed = absMax / WalkRunState.SPEED_RUN;
                }
            }
        }
        for (int j = 0; j < this.animWeights.Length; j++)
        {
            // Each weight moves 20% of the way to its target per call, the same easing the crouch
            // blend uses.
            this.currentWeights[j] = Mathf.Lerp(this.currentWeights[j], this.animWeights[j], 0.2f);
            if (this.animStates[j] != null)
            {
                float w = this.currentWeights[j];
                // When the run-back slot shares the walk-back clip, the shared clip gets the sum
                // of both smoothed weights. Example: 0.6 + 0.3 gives 0.9. The walk-back value
                // written just before is overwritten. Its speed likewise ends at absF / 5, because
                // the run-back speed is set after the walk-back speed.
                if (j == RUN_BACK && this.animStates[RUN_BACK] == this.animStates[WALK_BACK])
                {
                    w += this.currentWeights[WALK_BACK];
                }
                this.animStates[j].weight = w;
                // Below this threshold a clip is disabled and adds nothing to the pose.
                bool enabled = w > 0.01f;
                this.animStates[j].enabled = enabled;
            }
        }
    }

    /// <summary>
    /// Forces walk and run weights by moveType and may replace both speeds. It returns the idle
    /// weight, 1 minus walk minus run, floored at 0.
    /// </summary>
    private float Normlize(ref float walkWeight, ref float runWeight, ref float absF, ref float absH)
    {
        // Example trace: walk 0.7 and run 0.5 give 1 - 0.7 - 0.5 = -0.2, which is floored to an
        // idle weight of 0.
        float idleWeight = 0f;
        Locomation.MoveType moveType = this.loc.moveType;
        // Walk mode: at 0.5 or less on both axes, the run weight is dropped and the curve's walk
        // weight and the speeds are kept. Example: at 0.4 the walk clip plays at 0.16x. Above 0.5,
        // a pure walk at 2.5 is forced.
        if (moveType != Locomation.MoveType.Walk)
        {
            if (moveType != Locomation.MoveType.Run)
            {
                // A moveType other than Walk, Run or WalkAndRun leaves both curve weights and the
                // speeds untouched.
                if (moveType == Locomation.MoveType.WalkAndRun)
                {
                    // Past 95% run weight, the blend snaps to a pure run at speed 5.
                    if (runWeight > 0.95f)
                    {
                        runWeight = 1f;
                        walkWeight = 0f;
                        absF = (absH = 5f);
                    }
                }
            }
            else
            {
                walkWeight = 0f;
                // In Run mode the walk weight is always 0. Above 0.5 on either axis, the run gets
                // full weight at speed 5.
                if (absF > 0.5f || absH > 0.5f)
                {
                    runWeight = 1f;
                    absF = (absH = 5f);
                }
            }
        }
        else if (absF > 0.5f || absH > 0.5f)
        {
            walkWeight = 1f;
            absF = (absH = WalkRunState.SPEED_WALK);
            runWeight = 0f;
        }
        else
        {
            runWeight = 0f;
        }
        idleWeight = 1f - walkWeight - runWeight;
        if (idleWeight < 0f)
        {
            idleWeight = 0f;
        }
        return idleWeight;
    }

    /// <summary>
    /// Unlike the crouch blend, this also clears the smoothed weights, and it skips any slot with
    /// no clip.
    /// </summary>
    internal override void Stop()
    {
        for (int i = 0; i < this.animWeights.Length; i++)
        {
            // Clearing the smoothed weights makes the next Update fade in from zero.
            this.currentWeights[i] = 0f;
            if (this.animStates[i] != null)
            {
                this.animStates[i].weight = 0f;
                this.animStates[i].enabled = false;
            }
        }
    }
}
