using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Small values kept on the device between runs (servers logged into, black lists), each
/// serialized under its key into the persistent data folder.
/// </summary>
public class LocalDB
{
	public static readonly LocalDB instance = new LocalDB();

	readonly Dictionary<object, object> cache = new Dictionary<object, object>();

	string PathOf<K>(K key)
	{
		return Path.Combine(Application.persistentDataPath, "localdb-" + key + ".bin");
	}

	public V Get<K, V>(K key) where V : class
	{
		object value;
		if (cache.TryGetValue(key, out value)) return value as V;
		string path = PathOf(key);
		if (!File.Exists(path)) return null;
		try
		{
			using (FileStream fs = File.OpenRead(path))
			{
				value = new BinaryFormatter().Deserialize(fs);
			}
		}
		catch (System.Exception)
		{
			return null;
		}
		cache[key] = value;
		return value as V;
	}

	public void Save<K, V>(K key, V value)
	{
		cache[key] = value;
		Directory.CreateDirectory(Application.persistentDataPath);
		using (FileStream fs = File.Create(PathOf(key)))
		{
			new BinaryFormatter().Serialize(fs, value);
		}
	}
}
