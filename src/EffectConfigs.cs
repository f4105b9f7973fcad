using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The battle effects' resources by effect id.
/// </summary>
public class EffectConfigs
{
	private static EffectConfigs instance;

	public static EffectConfigs Instance
	{
		get {
			if (instance == null) {
				instance = new EffectConfigs();
			}
			return instance;
		}
	}

	private Dictionary<int, string> effects = new Dictionary<int, string>();

	private EffectConfigs()
	{
		foreach (FightEffect effect in Config.getCfgData<FightEffectMgr>().FightEffect) {
			effects[effect.id] = effect.res;
		}
	}

	/// <summary>
	/// The effect's resource, or null when the id has none.
	/// </summary>
	public string GetFightEffect(int id)
	{
		string res;
		return effects.TryGetValue(id, out res) ? res : null;
	}
}
