/*
 * Animates a UILabel's integer from the shown value toward a target, one step every tenth of a
 * second with a sound per step. Setting valueToChange or ValueChanged starts the doRolling
 * coroutine, while startValue and SetText write the label directly. The static Playing switch
 * blocks new rolls for every registered instance and restarts idle ones when turned back on.
 * Instances join the static list in Awake and OnEnable and leave it in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UILabel))]
public class CountAnimation : MonoBehaviour
{
    const float MaxDuration = 2.0f;
    static readonly BetterList<CountAnimation> animations = new BetterList<CountAnimation>();
    static bool playing = true;
    public static bool Playing
    {
        set
        {
            if (playing != value)
            {
                playing = value;
                if(playing)
                {
                    for(int i = 0; i<animations.size ; i++)
                    {
						CountAnimation a = animations[i];
						if(a != null && !a.rolling && a.enabled && a.gameObject.activeInHierarchy)
						{
							a.rolling = true;
							a.StartCoroutine(a.doRolling());
						}
                    }
                }
            }
        }
    }

    private UILabel mLabel;
    private bool rolling;

    public AudioClip audioClip;

    int mStartValue;
    public int startValue
    {
        set
        {
            mStartValue = value;
			mValueToChange = value;
			if(mLabel != null)
			{
				mLabel.text = value.ToString();
			}
        }
    }

    int mValueToChange;
    public int valueToChange
    {
        set
        {
			if(mValueToChange == value) return;
            mValueToChange = value;
			if(playing && !rolling && enabled && this.gameObject.activeInHierarchy)
			{
				rolling = true;
				StartCoroutine( doRolling());
			}
		}
    }
    
    public int ValueChanged
    {
        set
        {
            // Adds a delta to the pending target: target 50 and ValueChanged = 20 gives 70.
            valueToChange = value + mValueToChange;
        }
    }

    public void Awake()
    {
        mLabel = this.GetComponent<UILabel>();
        if(mLabel!=null)
        {
            mLabel = this.GetComponentInChildren<UILabel>();
        }
        if(mLabel==null)
        {
            mLabel =this.gameObject.AddComponent<UILabel>();    
        }
        mLabel.text = mStartValue.ToString();

		if(!animations.Contains(this))
			animations.Add(this);
    }

    protected void OnEnable()
    {
		if(!animations.Contains(this))
        	animations.Add(this);
    }

    protected void OnDisable()
    {
        if (animations.Contains(this)) 
            animations.Remove(this);
        // A roll cut short by disabling snaps the label to the target, and clearing rolling lets a
        // later change start a new roll.
        if (rolling)
        {
            rolling = false;
            if (mLabel != null)
                mLabel.text = mValueToChange.ToString();
        }
    }

	IEnumerator doRolling()
	{
		rolling = true;
		// The label must hold an integer string, because the roll restarts from what is shown.
		int val = int.Parse(mLabel.text);
		float elapse= 0f;
		while( elapse < MaxDuration )
		{
			// Each step covers 90% of the remaining gap with integer division: 0 toward 1000 goes
			// 900, 990, 999, then 999 again, which breaks the loop so the label is set to exactly
			// 1000; MaxDuration caps a roll at 20 steps.
			int newValue = (val * 10 + mValueToChange * 90) / 100;
			if(newValue == mValueToChange || newValue == val)
			{
				break;
			}
			val = newValue;
            mLabel.text = val.ToString();
			
			NGUITools.PlaySound(audioClip, 0.15f, 1f);

			yield return new WaitForSeconds(0.1f);
			elapse += 0.1f;
		}
		
		mLabel.text = mValueToChange.ToString();
		rolling = false;
	}

    public void SetText(int v, bool sound= true)
    {
        mValueToChange = v;
        if (playing && !rolling && mLabel!=null)
        {
            mLabel.text = mValueToChange.ToString();
            if(sound)
                NGUITools.PlaySound(audioClip, 0.1f, 1);
        }
    }
}
