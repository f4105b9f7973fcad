/*
 * Loads the GameGuide table once, the first time Instance is read, into a map keyed by id.
 * GetGuide answers from that map: an unknown id gives null, and if ids repeat, the last row wins.
 */
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The first-play guide's steps.
/// </summary>
public class GuideConfigs
{
	private static GuideConfigs instance;

	public static GuideConfigs Instance
	{
		get {
			if (instance == null) {
				instance = new GuideConfigs();
			}
			return instance;
		}
	}

	private Dictionary<int, GameGuide> guides = new Dictionary<int, GameGuide>();

	private GuideConfigs()
	{
		foreach (GameGuide guide in Config.getCfgData<GameGuideMgr>().GameGuide) {
			guides[guide.id] = guide;
		}
	}

	public GameGuide GetGuide(int id)
	{
		GameGuide guide;
		return guides.TryGetValue(id, out guide) ? guide : null;
	}
}
