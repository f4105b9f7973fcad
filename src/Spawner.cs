using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of prototypes, reused: a copy given back with Destroy waits, inactive, in its
/// prototype's pool until Create hands it out again. A persistent pool outlives Release(false).
/// Create with fresh makes a plain copy that Destroy(go, false) removes for good.
/// </summary>
public static class Spawner
{
	private class Pool
	{
		public GameObject prototype;
		public bool persistent;
		public int limit;
		public readonly Stack<GameObject> free = new Stack<GameObject>();
	}

	private static readonly Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();
	/// <summary>The pool each handed-out copy goes back to.</summary>
	private static readonly Dictionary<GameObject, Pool> owners = new Dictionary<GameObject, Pool>();

	private static Pool GetPool(GameObject prototype, bool persistent)
	{
		Pool pool;
		if (!pools.TryGetValue(prototype, out pool))
		{
			pool = new Pool { prototype = prototype, persistent = persistent };
			pools[prototype] = pool;
		}
		pool.persistent |= persistent;
		return pool;
	}

	public static GameObject Create(GameObject prototype, bool persistent = false, bool fresh = false)
	{
		if (fresh)
		{
			return (GameObject)Object.Instantiate(prototype);
		}
		Pool pool = GetPool(prototype, persistent);
		GameObject go = null;
		while (go == null && pool.free.Count > 0)
			go = pool.free.Pop();
		if (go == null)
			go = (GameObject)Object.Instantiate(prototype);
		owners[go] = pool;
		go.SetActive(true);
		return go;
	}

	public static GameObject Create(GameObject prototype, Vector3 position, Quaternion rotation)
	{
		GameObject go = Create(prototype);
		Transform trans = go.transform;
		trans.position = position;
		trans.rotation = rotation;
		return go;
	}

	/// <summary>
	/// Puts count inactive copies in the prototype's pool, if it holds fewer. A limit above 0 caps
	/// how many copies the pool keeps.
	/// </summary>
	public static void Reserve(Object prefab, int count, bool persistent, int limit = 0)
	{
		GameObject prototype = (GameObject)prefab;
		Pool pool = GetPool(prototype, persistent);
		if (limit > 0)
			pool.limit = limit;
		while (pool.free.Count < count)
		{
			GameObject go = (GameObject)Object.Instantiate(prototype);
			go.SetActive(false);
			pool.free.Push(go);
		}
	}

	/// <summary>
	/// Gives a copy back to its pool; recycle false, or a copy from no pool, destroys it.
	/// </summary>
	public static void Destroy(GameObject go, bool recycle = true)
	{
		if (go == null)
			return;
		Pool pool;
		if (recycle && owners.TryGetValue(go, out pool))
		{
			owners.Remove(go);
			if (pool.limit <= 0 || pool.free.Count < pool.limit)
			{
				go.SetActive(false);
				go.transform.parent = null;
				pool.free.Push(go);
				return;
			}
		}
		owners.Remove(go);
		Object.Destroy(go);
	}

	/// <summary>
	/// Destroys the waiting copies and forgets the pools; all includes the persistent ones.
	/// </summary>
	public static void Release(bool all)
	{
		List<GameObject> dropped = new List<GameObject>();
		foreach (KeyValuePair<GameObject, Pool> pair in pools)
		{
			if (pair.Value.persistent && !all)
				continue;
			foreach (GameObject go in pair.Value.free)
			{
				if (go != null)
					Object.Destroy(go);
			}
			pair.Value.free.Clear();
			dropped.Add(pair.Key);
		}
		foreach (GameObject key in dropped)
			pools.Remove(key);
		List<GameObject> orphans = new List<GameObject>();
		foreach (KeyValuePair<GameObject, Pool> pair in owners)
		{
			if (!pools.ContainsKey(pair.Value.prototype))
				orphans.Add(pair.Key);
		}
		foreach (GameObject go in orphans)
			owners.Remove(go);
	}
}
