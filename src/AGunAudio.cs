using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The sounds of one weapon: taking it in, firing (shot, feed, slap), reloading (clip out,
/// feed, slap, in) and the empty click. A weapon's sounds are named after its resource under
/// Sound/Weapon/ and are loaded once.
/// </summary>
public class AGunAudio
{
	public AudioArg TakeAudio;
	public AudioArg FireAudio;
	public AudioArg FireFeedAudio;
	public AudioArg FireSlapAudio;
	public AudioArg ClipOutAudio;
	public AudioArg ClipFeedAudio;
	public AudioArg ClipSlapAudio;
	public AudioArg ClipInAudio;
	public AudioArg EmptyAudio;

	private static readonly Dictionary<int, AGunAudio> audios = new Dictionary<int, AGunAudio>();

	public static AGunAudio GetGunAudio(int id)
	{
		AGunAudio audio;
		if (audios.TryGetValue(id, out audio)) return audio;
		audio = new AGunAudio();
		Item item = GameData.instance.getItem(id);
		if (item != null)
		{
			string name = "Weapon/" + item.resource + "_";
			audio.TakeAudio = GetAudio(name + "Take", 0f);
			audio.FireAudio = GetAudio(name + "Fire", 0f);
			audio.FireFeedAudio = GetAudio(name + "FireFeed", 0f);
			audio.FireSlapAudio = GetAudio(name + "FireSlap", 0f);
			audio.ClipOutAudio = GetAudio(name + "ClipOut", 0f);
			audio.ClipFeedAudio = GetAudio(name + "ClipFeed", 0f);
			audio.ClipSlapAudio = GetAudio(name + "ClipSlap", 0f);
			audio.ClipInAudio = GetAudio(name + "ClipIn", 0f);
			audio.EmptyAudio = GetAudio(name + "Empty", 0f);
		}
		audios.Add(id, audio);
		return audio;
	}

	/// <summary>
	/// The sound at Sound/source, played delay seconds after its cause; null without a source.
	/// </summary>
	public static AudioArg GetAudio(string source, float delay)
	{
		if (string.IsNullOrEmpty(source)) return null;
		return new AudioArg
		{
			clip = AudioTools.FromSource("Sound/" + source),
			delay = delay,
			volume = 1f,
		};
	}
}
