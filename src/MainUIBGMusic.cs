using UnityEngine;

/// <summary>
/// The lobby's background music: one of two tracks, played in a loop on this object's source.
/// </summary>
public class MainUIBGMusic : MonoBehaviour
{
	public static MainUIBGMusic Instance { get; private set; }

	public AudioClip musicResource;
	public AudioClip greenMusic;

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void Play(AudioClip clip)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
			source = gameObject.AddComponent<AudioSource>();
		if (source.clip == clip && source.isPlaying)
			return;
		AudioManager.PlayMusic(source, clip, 1f, true);
	}
}
