using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// Weapon research: the versions of a weapon model, its prototype item, and the parts that
/// transform a weapon.
/// </summary>
public static class ResearchData
{
	public const int RarityKnight = 1;
	public const int RarityLegend = 2;

	private static Dictionary<int, Research> researches;
	private static Dictionary<int, Part> parts;

	private static Research Find(int modelType)
	{
		if (researches == null) {
			researches = new Dictionary<int, Research>();
			foreach (Research research in Config.getCfgData<ResearchMgr>().Research) {
				researches[research.modelType] = research;
			}
		}
		Research found;
		return researches.TryGetValue(modelType, out found) ? found : null;
	}

	/// <summary>
	/// The prototype item of a weapon model, or -1 when the model has no research.
	/// </summary>
	public static int GetPrototype(int modelType)
	{
		Research research = Find(modelType);
		return research == null ? -1 : research.prototype;
	}

	public static int GetMaxVersion(int modelType)
	{
		Research research = Find(modelType);
		return research == null ? 0 : research.maxVersion;
	}

	public static Part GetPart(int id)
	{
		if (parts == null) {
			parts = new Dictionary<int, Part>();
			foreach (Part part in Config.getCfgData<PartMgr>().Part) {
				parts[part.id] = part;
			}
		}
		Part found;
		return parts.TryGetValue(id, out found) ? found : null;
	}

	public static bool IsLegend(Item item)
	{
		return item.rarity == RarityLegend;
	}

	public static bool IsKnight(Item item)
	{
		return item.rarity == RarityKnight;
	}
}
