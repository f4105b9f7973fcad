using UnityEngine;
using client;

/// <summary>
/// Hide-and-seek's music: the calm theme while hiding, the tense one in the final seconds.
/// </summary>
public class SeekHideMusic : MonoBehaviour
{
	public const int HideAudio = 137;
	public const int FinalAudio = 138;

	public void Play()
	{
		Level level = Level.Instance;
		if (level != null)
		{
			level.PlayMusic(HideSeek.Final ? FinalAudio : HideAudio, true);
		}
	}

	public void Stop()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null) source.Stop();
	}
}
