/*
 * Loops the default animation clip, plays it on enable and stops it on disable.
 */
using UnityEngine;

public class SubjoinAct : MonoBehaviour {
	private Animation cachedAnimation;

	public void Awake()
	{
		cachedAnimation = animation;
		if (cachedAnimation != null && cachedAnimation.clip != null)
		{
			AnimationClip clip = cachedAnimation.clip;
			clip.wrapMode = WrapMode.Loop;
		}
	}
	
	public void OnEnable()
	{
		// Skipped when already playing, so a running clip is not restarted.
		if (cachedAnimation != null && !cachedAnimation.isPlaying)
		{
			cachedAnimation.Play();
		}
	}
	
	public void OnDisable()
	{
		if (cachedAnimation != null)
		{
			cachedAnimation.Stop();
		}
	}
}
