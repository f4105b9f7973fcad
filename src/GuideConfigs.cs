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

	private Dictionary<int, Guide> guides = new Dictionary<int, Guide>();

	private GuideConfigs()
	{
		foreach (Guide guide in Config.getCfgData<GuideMgr>().Guide) {
			guides[guide.id] = guide;
		}
	}

	public Guide GetGuide(int id)
	{
		Guide guide;
		return guides.TryGetValue(id, out guide) ? guide : null;
	}
}
