/*
 * Indexes the audio config rows by id on the first access to Instance and answers lookups from
 * that table. A missing table leaves it empty, and an unknown id returns null.
 */
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The audio table by id.
/// </summary>
public class AudioConfigs
{
	private static AudioConfigs instance;

	private readonly Dictionary<int, Audio> audios = new Dictionary<int, Audio>();

	public static AudioConfigs Instance
	{
		get
		{
			if (instance == null)
				instance = new AudioConfigs();
			return instance;
		}
	}

	private AudioConfigs()
	{
		AudioMgr table = Config.getCfgData<AudioMgr>();
		if (table != null && table.Audio != null)
		{
			foreach (Audio audio in table.Audio)
				audios[audio.id] = audio;
		}
	}

	public Audio GetAudio(int audioid)
	{
		Audio audio;
		audios.TryGetValue(audioid, out audio);
		return audio;
	}
}
