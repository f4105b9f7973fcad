using System;
using UnityEngine;

/// <summary>
/// Stepper bar: a value between lower and upper moved by step with the minus and plus buttons;
/// showUpper adds the upper bound to the label. Changed is raised when a button moves the value.
/// </summary>
public class SpliterBar : MonoBehaviour
{
	public UIButton minus;
	public UIButton plus;
	public UILabel label;
	public bool showUpper;
	public bool locked;

	public event Action<int> Changed;

	int val, lower, upper, step = 1;

	public int Val
	{
		get { return val; }
	}

	void Awake()
	{
		UIEventListener.Get(minus.gameObject).onClick += go => Move(-step);
		UIEventListener.Get(plus.gameObject).onClick += go => Move(step);
	}

	public void Set(int val, int lower, int upper, int step)
	{
		this.lower = lower;
		this.upper = upper;
		this.step = step;
		Set(val);
	}

	public void Set(int val)
	{
		this.val = Mathf.Clamp(val, lower, upper);
		label.text = showUpper ? this.val + "/" + upper : this.val.ToString();
	}

	void Move(int delta)
	{
		if (locked || Mathf.Clamp(val + delta, lower, upper) == val)
		{
			return;
		}
		Set(val + delta);
		if (Changed != null)
		{
			Changed(val);
		}
	}
}
