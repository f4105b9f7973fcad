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

    internal abstract void Initialize(Animation anim);

    internal abstract void Update(float speedF, float speedH);

    internal abstract void Stop();

    internal float weight = 1f;
}
internal class CrouchState : MoveState
{
    private const int IDLE = 0;

    private const int FRONT = 1;

    private const int BACK = 2;

    private const int LEFT = 3;

    private const int RIGHT = 4;

    private const float SPEED_WALK = 1.75f;

    private readonly Locomation loc;

    /// <summary>
    /// Index order: idle, front, back, left, right. All five clips must exist, because Update and
    /// Stop use them without null checks.
    /// </summary>
    private readonly AnimationState[] animStates = new AnimationState[5];

    private readonly float[] animWeights = new float[5];

    private readonly float[] currentWeights = new float[5];

    public CrouchState(Locomation loc)
    {
        this.loc = loc;
    }

    internal override void Initialize(Animation anim)
    {
        this.animStates[0] = anim["CrouchIdle"];
        this.animStates[1] = anim[MoveState.Format("CrouchWalk_Front", this.loc.move_state)];
        this.animStates[2] = anim[MoveState.Format("CrouchWalk_Back", this.loc.move_state)];
        this.animStates[3] = anim[MoveState.Format("CrouchWalk_Left", this.loc.move_state)];
        this.animStates[4] = anim[MoveState.Format("CrouchWalk_Right", this.loc.move_state)];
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
        float num = Mathf.Abs(speedF);
        float num2 = Mathf.Abs(speedH);
        for (int i = 0; i < this.animWeights.Length; i++)
        {
            this.animWeights[i] = 0f;
        }
        // No movement gives full idle weight.
        if (num < 1E-05f && num2 < 1E-05f)
        {
            this.animWeights[0] = 1f;
        }
        else
        {
            // Only the dominant axis drives the blend. The idle weight is the remainder of the
            // curve value.
            if (num > num2)
            {
                float num3 = this.loc.crouchWalkCurve.Evaluate(num);
                this.animWeights[0] = 1f - num3;
                if (speedF > 0f)
                {
                    this.animWeights[1] = num3;
                    this.animStates[1].speed = speedF / CrouchState.SPEED_WALK;
                }
                else
                {
                    this.animWeights[2] = num3;
                    this.animStates[2].speed = num / CrouchState.SPEED_WALK;
                }
            }
            else
            {
                float num4 = this.loc.crouchWalkCurve.Evaluate(num2);
                this.animWeights[0] = 1f - num4;
                if (speedH > 0f)
                {
                    this.animWeights[4] = num4;
                    this.animStates[4].speed = speedH / CrouchState.SPEED_WALK;
                }
                else
                {
                    this.animWeights[3] = num4;
                    this.animStates[3].speed = num2 / CrouchState.SPEED_WALK;
                }
            }
        }
        for (int j = 0; j < this.animWeights.Length; j++)
        {
            // Weights ease 20% toward their target on each call, so the smoothing depends on call
            // rate. Example: from 0 toward 1 gives 0.2, then 0.36.
            this.currentWeights[j] = Mathf.Lerp(this.currentWeights[j], this.animWeights[j], 0.2f);
            this.animStates[j].weight = this.currentWeights[j];
            // States whose weight is 0.01 or less are disabled, so they cost nothing and add no
            // pose.
            bool enabled = this.currentWeights[j] > 0.01f;
            this.animStates[j].enabled = enabled;
        }
    }

    internal override void Stop()
    {
        for (int i = 0; i < this.animWeights.Length; i++)
        {
            this.animStates[i].weight = 0f;
            this.animStates[i].enabled = false;
        }
    }
}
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

    private const float SPEED_WALK = 2.5f;

    private const float SPEED_RUN = 5f;

    private readonly Locomation loc;

    /// <summary>
    /// Index order: idle, then walk and run pairs for front, back, left and right.
    /// </summary>
    private readonly AnimationState[] animStates = new AnimationState[9];

    private readonly float[] animWeights = new float[9];

    private readonly float[] currentWeights = new float[9];

    public WalkRunState(Locomation loc)
    {
        this.loc = loc;
    }

    internal override void Initialize(Animation anim)
    {
        this.animStates[0] = anim["Idle"];
        this.animStates[1] = anim[MoveState.Format("Walk_Front", this.loc.move_state)];
        this.animStates[2] = anim[MoveState.Format("Run_Front", this.loc.move_state)];
        this.animStates[3] = anim[MoveState.Format("Walk_Back", this.loc.move_state)];
        this.animStates[4] = anim[MoveState.Format("Run_Back", this.loc.move_state)];
        this.animStates[5] = anim[MoveState.Format("Walk_Left", this.loc.move_state)];
        this.animStates[6] = anim[MoveState.Format("Run_Left", this.loc.move_state)];
        this.animStates[7] = anim[MoveState.Format("Walk_Right", this.loc.move_state)];
        this.animStates[8] = anim[MoveState.Format("Run_Right", this.loc.move_state)];
        // Without a run-back clip, the walk-back clip is used for both back slots.
        if (this.animStates[4] == null)
        {
            this.animStates[4] = this.animStates[3];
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

    internal override void Update(float speedF, float speedH)
    {
        float num = Mathf.Abs(speedF);
        float num2 = Mathf.Abs(speedH);
        for (int i = 0; i < this.animWeights.Length; i++)
        {
            this.animWeights[i] = 0f;
        }
        if (this.loc.dir == Locomation.Direction.FreeDirection)
        {
            if (num > num2)
            {
                float num3 = this.loc.walkCurve.Evaluate(num);
                float num4 = this.loc.runSpeedCurve.Evaluate(num);
                // Normlize may overwrite num, so the clip speeds below use the speed it forces.
                // Example: in Walk mode the speed becomes 2.5, giving a walk clip speed of 1.
                float num5 = this.Normlize(ref num3, ref num4, ref num, ref num2);
                if (speedF > 0f)
                {
                    this.animWeights[1] = num3;
                    this.animWeights[2] = num4;
                    this.animWeights[0] = num5;
                    if (this.animStates[1] != null)
                    {
                        this.animStates[1].speed = num / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[2] != null)
                    {
                        this.animStates[2].speed = num / WalkRunState.SPEED_RUN;
                    }
                }
                else
                {
                    this.animWeights[3] = num3;
                    this.animWeights[4] = num4;
                    this.animWeights[0] = num5;
                    if (this.animStates[3] != null)
                    {
                        this.animStates[3].speed = num / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[4] != null)
                    {
                        this.animStates[4].speed = num / WalkRunState.SPEED_RUN;
                    }
                }
            }
            else
            {
                float num6 = this.loc.walkCurve.Evaluate(num2);
                float num7 = this.loc.runSpeedCurve.Evaluate(num2);
                this.animWeights[0] = this.Normlize(ref num6, ref num7, ref num, ref num2);
                if (speedH > 0f)
                {
                    this.animWeights[7] = num6;
                    this.animWeights[8] = num7;
                    if (this.animStates[7] != null)
                    {
                        this.animStates[7].speed = num2 / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[8] != null)
                    {
                        this.animStates[8].speed = num2 / WalkRunState.SPEED_RUN;
                    }
                }
                else
                {
                    this.animWeights[5] = num6;
                    this.animWeights[6] = num7;
                    if (this.animStates[5] != null)
                    {
                        this.animStates[5].speed = num2 / WalkRunState.SPEED_WALK;
                    }
                    if (this.animStates[6] != null)
                    {
                        this.animStates[6].speed = num2 / WalkRunState.SPEED_RUN;
                    }
                }
            }
        }
        else
        {
            // In locked-direction mode the larger axis drives the blend, and it is always shown as
            // front or back.
            float num8 = (num <= num2) ? num2 : num;
            float num9 = this.loc.walkCurve.Evaluate(num8);
            float num10 = this.loc.runSpeedCurve.Evaluate(num8);
            float num11 = this.Normlize(ref num9, ref num10, ref num8, ref num8);
            if (speedF > 0f)
            {
                this.animWeights[1] = num9;
                this.animWeights[2] = num10;
                this.animWeights[0] = num11;
                if (this.animStates[1] != null)
                {
                    this.animStates[1].speed = num8 / WalkRunState.SPEED_WALK;
                }
                if (this.animStates[2] != null)
                {
                    this.animStates[2].speed = num8 / WalkRunState.SPEED_RUN;
                }
            }
            else
            {
                this.animWeights[3] = num9;
                this.animWeights[4] = num10;
                this.animWeights[0] = num11;
                if (this.animStates[3] != null)
                {
                    this.animStates[3].speed = num8 / WalkRunState.SPEED_WALK;
                }
                if (this.animStates[4] != null)
                {
                    this.animStates[4].speed = num8 / WalkRunState.SPEED_RUN;
                }
            }
        }
        for (int j = 0; j < this.animWeights.Length; j++)
        {
            this.currentWeights[j] = Mathf.Lerp(this.currentWeights[j], this.animWeights[j], 0.2f);
            if (this.animStates[j] != null)
            {
                float w = this.currentWeights[j];
                if (j == 4 && this.animStates[4] == this.animStates[3])
                {
                    w += this.currentWeights[3];
                }
                this.animStates[j].weight = w;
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
        float num = 0f;
        Locomation.MoveType moveType = this.loc.moveType;
        if (moveType != Locomation.MoveType.Walk)
        {
            if (moveType != Locomation.MoveType.Run)
            {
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
        num = 1f - walkWeight - runWeight;
        if (num < 0f)
        {
            num = 0f;
        }
        return num;
    }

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
