using UnityEngine;

/// <summary>
/// Ticks once a second through the last tickTime seconds before startTime runs out.
/// </summary>
public class TimeAudio : MonoBehaviour
{
	public float startTime;
	public float tickTime = 10;
	public AudioClip tick;

	float elapsed;
	int lastSecond = -1;

	protected virtual void Awake()
	{
	}

	protected float RemainTime
	{
		get { return startTime - elapsed; }
	}

	protected virtual bool IsDueTime
	{
		get { return RemainTime <= 0; }
	}

	protected virtual bool InTickTime
	{
		get { return RemainTime > 0 && RemainTime <= tickTime; }
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (IsDueTime)
		{
			enabled = false;
		}
		else if (InTickTime && (int)RemainTime != lastSecond)
		{
			lastSecond = (int)RemainTime;
			AudioManager.PlayAudio(gameObject, tick, false, 1);
		}
	}
}
