using UnityEngine;

/// <summary>
/// A sound of the audio table, ready to play: its clip and how to play it (gap: seconds between
/// repeats, such as steps).
/// </summary>
public class AudioArg
{
	public AudioClip clip;
	public float delay;
	public float volume;
	public bool loop;
	public float gap;
}
