/*
 * On every enable, waits one frame plus any delay, then loads the clip named by audioResource
 * through AudioTools. It sets the source up as 3D or 2D and plays it at the GlobalConfigs.Audio
 * volume.
 */
using System.Collections;
using UnityEngine;



[RequireComponent(typeof(AudioSource))]

public class AudioEffect : MonoBehaviour
{
	public string audioResource;

	public bool is3D;

	public float delay = 0;
	
	private AudioSource cachedSource;
	
	public void Awake()
	{
		cachedSource = audio;
	}

	public void OnEnable()
	{
		StartCoroutine(PlayAudio());
	}
	
	public IEnumerator PlayAudio()
	{
		yield return 0;
		if( delay > 0 )
			yield return new WaitForSeconds( delay );
		AudioClip clip = AudioTools.FromSource(audioResource);
		cachedSource.clip = clip;
		if (is3D)
		{
			// In 3D mode the volume falls off linearly and reaches silence at 25 units. In 2D
			// mode, panLevel 0 ignores the source's position.
			cachedSource.rolloffMode = AudioRolloffMode.Linear;
			audio.panLevel = 1f;
			audio.maxDistance = 25f;
		}
		else
		{
			audio.panLevel = 0f;
		}
		cachedSource.volume = GlobalConfigs.Audio;
		cachedSource.Play();
	}
	
}
