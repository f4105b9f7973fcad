using System;
using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// One reel of the hider's prop machine. Turnrable spins it; Abort slows it down (Slow) and it
/// stops on its prop after slowTime (Complete), when its select button takes a click (Selected).
/// </summary>
public class SeekTigerSlot : MonoBehaviour
{
	public enum State
	{
		Idle,
		Start,
		Slow,
		Complete,
	}

	public UIButton select;
	public UILabel propName;
	public float slowTime = 1f;

	public Action Selected;
	public Action<SeekTigerSlot, int> Slow;
	public Action<SeekTigerSlot, int> Complete;

	public int Index { get; set; }
	public State state { get; private set; }

	public bool CanTurning
	{
		get { return state == State.Idle || state == State.Complete; }
	}

	public void Awake()
	{
		UIEventListener.Get(select.gameObject).onClick += go => { if (Selected != null) Selected(); };
	}

	public IEnumerator RenderTask(int propId)
	{
		SeekProp prop = GameData.instance.GetSeekProp(propId);
		propName.text = prop != null ? prop.name : string.Empty;
		state = State.Idle;
		yield break;
	}

	public void Turnrable()
	{
		state = State.Start;
		select.isEnabled = false;
	}

	public bool Abort()
	{
		if (state != State.Start)
		{
			return false;
		}
		state = State.Slow;
		if (Slow != null)
		{
			Slow(this, Index);
		}
		StartCoroutine(Stopping());
		return true;
	}

	IEnumerator Stopping()
	{
		yield return new WaitForSeconds(slowTime);
		state = State.Complete;
		select.isEnabled = true;
		if (Complete != null)
		{
			Complete(this, Index);
		}
	}
}
