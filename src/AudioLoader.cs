using UnityEngine;

/// <summary>
/// The loader of sounds played outside a level; it lives across scenes.
/// </summary>
public static class AudioLoader
{
	private static AssetLoader loader;

	public static AssetLoader Assetloader
	{
		get
		{
			if (loader == null)
			{
				GameObject go = new GameObject("AudioLoader");
				Object.DontDestroyOnLoad(go);
				loader = go.AddComponent<AssetLoader>();
			}
			return loader;
		}
	}
}
