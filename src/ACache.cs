using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prototypes of the battle's effects, cameras and bodies by name, taken from what the loaders
/// hold (the level's preloaded "fightPreload" assets) and remembered for the level.
/// </summary>
public static class ACache
{
	private static readonly Dictionary<string, GameObject> prototypes = new Dictionary<string, GameObject>();

	/// <summary>
	/// Forgets the last level's prototypes; called when a level is loaded.
	/// </summary>
	public static void Load()
	{
		prototypes.Clear();
	}

	/// <summary>
	/// The prototype of that name, or null while nothing of that name is loaded.
	/// </summary>
	public static GameObject GetPrototype(string name)
	{
		GameObject prototype;
		if (prototypes.TryGetValue(name, out prototype) && prototype != null)
			return prototype;
		prototype = AssetLoader.getResource<GameObject>(name);
		if (prototype != null)
			prototypes[name] = prototype;
		return prototype;
	}
}
