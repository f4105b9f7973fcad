using UnityEngine;

/// <summary>
/// The teleprinter sound of the social screens: looped while one is open.
/// </summary>
public static class PrintMessage
{
	static AudioSource source;

	public static void Play(bool on)
	{
		if (on)
		{
			if (source != null) return;
			GameObject go = new GameObject("PrintMessage");
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
			source.clip = AudioTools.FromSource("Sound/UI/Print");
			source.loop = true;
			source.Play();
		}
		else if (source != null)
		{
			Object.Destroy(source.gameObject);
			source = null;
		}
	}
}
