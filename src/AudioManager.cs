using UnityEngine;

/// <summary>
/// Plays the game's sounds: effects at the volume of the options (GlobalConfigs.Audio), music at
/// MusicVolume, muted while a voice message plays. Sounds that are not positional play on one
/// shared source that lives across scenes.
/// </summary>
public static class AudioManager
{
	private static float musicVolume = 1f;
	private static AudioSource music;
	private static float musicBaseVolume = 1f;
	private static bool voicePlaying;
	private static AudioSource shared;

	public static float MusicVolume
	{
		get { return musicVolume; }
		set
		{
			musicVolume = value;
			UpdateMusic();
		}
	}

	private static AudioSource Shared
	{
		get
		{
			if (shared == null)
			{
				GameObject go = new GameObject("AudioManager");
				Object.DontDestroyOnLoad(go);
				shared = go.AddComponent<AudioSource>();
			}
			return shared;
		}
	}

	private static void UpdateMusic()
	{
		if (music != null)
			music.volume = voicePlaying ? 0f : musicBaseVolume * musicVolume;
	}

	public static void PlayMusic(AudioSource source, AudioClip clip, float volume, bool loop)
	{
		music = source;
		musicBaseVolume = volume;
		source.clip = clip;
		source.loop = loop;
		UpdateMusic();
		source.Play();
	}

	public static void OnVoiceStart()
	{
		voicePlaying = true;
		UpdateMusic();
	}

	public static void OnVoiceEnd()
	{
		voicePlaying = false;
		UpdateMusic();
	}

	/// <summary>
	/// Plays clip once at position: positional (d3) or on the shared source. exclusive stops what
	/// the shared source plays first.
	/// </summary>
	public static void PlayAudio(AudioClip clip, Vector3 position, float volume, bool d3, bool exclusive = false)
	{
		if (clip == null)
			return;
		float v = volume * GlobalConfigs.Audio;
		if (d3)
		{
			// A source of its own at the point, gone when the clip ends.
			GameObject go = new GameObject("OneShotAudio");
			go.transform.position = position;
			go.AddComponent<AudioSource>().PlayOneShot(clip, v);
			Object.Destroy(go, clip.length);
			return;
		}
		AudioSource source = Shared;
		if (exclusive)
			source.Stop();
		source.PlayOneShot(clip, v);
	}

	/// <summary>
	/// Plays clip on go's own source (added when missing), which is positional or not as set up
	/// on it (d3 says which the caller means); a loop replaces what the source plays, exclusive
	/// cuts it off first.
	/// </summary>
	public static void PlayAudio(GameObject go, AudioClip clip, bool loop, float volume, bool d3 = true, bool exclusive = false)
	{
		if (clip == null)
			return;
		AudioSource source = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
		float v = volume * GlobalConfigs.Audio;
		if (exclusive)
			source.Stop();
		if (loop)
		{
			source.clip = clip;
			source.loop = true;
			source.volume = v;
			source.Play();
		}
		else
		{
			source.PlayOneShot(clip, v);
		}
	}

	/// <summary>
	/// Sets source up to play clip, without playing it.
	/// </summary>
	public static void ConfigAudio(AudioSource source, AudioClip clip, bool loop, float volume, float pitch)
	{
		source.clip = clip;
		source.loop = loop;
		source.volume = volume * GlobalConfigs.Audio;
		source.pitch = pitch;
	}
}
