/*
 * Turns audio config ids into playback settings and caches loaded clips by resource path.
 * FromAudio reads the record from AudioConfigs, FromSource loads or reuses the clip, and the
 * PlayAudio overloads pass the result to AudioManager. Every caller shares the static clip cache,
 * which lasts until Release unloads and empties it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioTools
{
	public static AudioArg FromAudio(int audioid)
	{
		com.syvanex.data.Audio audio = AudioConfigs.Instance.GetAudio(audioid);
		return (audio == null) ? null : AudioTools.FromAudio(audio);
	}

	/// <summary>
	/// Prefixes the source with "Sound/". loop is true only when the configured value is within 0.1
	/// of 1, so 1.05 loops and 0 does not.
	/// </summary>
	private static AudioArg FromAudio(com.syvanex.data.Audio audio)
	{
		return new AudioArg
		{
			clip = AudioTools.FromSource("Sound/" + audio.source),
			delay = audio.delay,
			volume = audio.volume,
			loop = (Math.Abs(audio.loop - 1f) < 0.1f),
			gap = audio.gap
		};
	}

	/// <summary>
	/// Whatever the loader returns is stored under the path, so that path is never loaded again
	/// until Release. The Level's loader is used when a Level exists, otherwise AudioLoader's.
	/// </summary>
	public static AudioClip FromSource(string path)
	{
		AudioClip audioClip;
		if (!AudioTools.clips.TryGetValue(path, out audioClip))
		{
			if (Level.Instance != null)
			{
				audioClip = Level.Instance.AssetLoader.LoadAudioClip(path);
			}
			else
			{
				audioClip = AudioLoader.Assetloader.LoadAudioClip(path);
			}
			AudioTools.clips.Add(path, audioClip);
		}
		return audioClip;
	}

	public static AudioClip PlayAudio(int audioid, bool exclusive = false)
	{
		AudioArg audioArg = AudioTools.FromAudio(audioid);
		if (audioArg != null && audioArg.clip != null)
		{
			AudioManager.PlayAudio(audioArg.clip, Vector3.zero, audioArg.volume, false, exclusive);
			return audioArg.clip;
		}
		return null;
	}

	/// <summary>
	/// Multiplies the configured volume by the caller's, e.g. 0.8 times 0.5 gives 0.4, and plays at
	/// pos.
	/// </summary>
	public static void PlayAudio(int audioid, Vector3 pos, float volume = 1f, bool exclusive = false)
	{
		AudioArg audioArg = AudioTools.FromAudio(audioid);
		if (audioArg != null && audioArg.clip != null)
		{
			AudioManager.PlayAudio(audioArg.clip, pos, audioArg.volume * volume, true, exclusive);
		}
	}

	/// <summary>
	/// Clears the cache after unloading so that the next FromSource reloads rather than returning
	/// an unloaded clip.
	/// </summary>
	public static void Release()
	{
		foreach (AudioClip clip in AudioTools.clips.Values)
		{
			Resources.UnloadAsset(clip);
		}
		AudioTools.clips.Clear();
	}

	private static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
}
