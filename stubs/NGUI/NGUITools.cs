// Stand-in for NGUI's helpers: NGUITools (the object helpers the game calls, with the game's GetInChild and its
// Transform forms of AddChild and GetRoot, and the UI sound volume kept in PlayerPrefs as NGUI keeps it) and
// BetterList<T> (NGUI's list with an open buffer).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object helpers for the UI scripts, chiefly child creation through Attach, hierarchy searches,
/// activation and destruction, together with a growable BetterList whose buffer may be longer than
/// its size.
/// </summary>
public static class NGUITools
{
	static bool mLoaded;
	static float mGlobalVolume = 1f;

	public static float soundVolume
	{
		get
		{
			if (!mLoaded)
			{
				mLoaded = true;
				mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f);
			}
			return mGlobalVolume;
		}
		set
		{
			if (mGlobalVolume != value)
			{
				mLoaded = true;
				mGlobalVolume = value;
				PlayerPrefs.SetFloat("Sound", value);
			}
		}
	}

	// The clip that the UI played last (the sound itself is state only).
	public static AudioClip lastSound;

	public static void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1f, 1f);
	}

	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip != null && volume > 0.01f) lastSound = clip;
	}

	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab) as GameObject);
	}

	// Puts go under parent at the parent's origin, unscaled, on the parent's layer.
	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static GameObject AddChild(Transform parent, GameObject prefab)
	{
		return AddChild(parent != null ? parent.gameObject : null, prefab);
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string name = typeof(T).Name;
		go.name = name.StartsWith("UI") ? name.Substring(2) : name;
		return go.AddComponent<T>();
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = go.GetComponent<T>();
		Transform t = go.transform.parent;
		while (t != null && comp == null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}

	// The first T on the object or anywhere below it, inactive children included.
	public static T GetInChild<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = go.GetComponent<T>();
		Transform t = go.transform;
		for (int i = 0; comp == null && i < t.childCount; ++i)
			comp = GetInChild<T>(t.GetChild(i).gameObject);
		return comp;
	}

	public static GameObject GetRoot(GameObject go)
	{
		Transform t = go.transform;
		while (t.parent != null)
			t = t.parent;
		return t.gameObject;
	}

	public static GameObject GetRoot(Transform t)
	{
		return GetRoot(t.gameObject);
	}

	public static bool IsChild(Transform parent, Transform child)
	{
		if (parent == null || child == null) return false;
		while (child != null)
		{
			if (child == parent) return true;
			child = child.parent;
		}
		return false;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// As NGUI: activating an object whose children are all inactive activates them too.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i)
			Activate(t.GetChild(i));
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>
	/// Unlike NGUI, which removes the object at once in the editor through Object.DestroyImmediate,
	/// this stub hands it to Object.Destroy, so it stays in place until the frame ends.
	/// </summary>
	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.Destroy(obj);
	}
}

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i)
			yield return buffer[i];
	}

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	void AllocateMore()
	{
		T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
		if (buffer != null && size > 0) System.Array.Copy(buffer, newList, size);
		buffer = newList;
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();
		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		if (buffer == null) return false;
		for (int i = 0; i < size; ++i)
			if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return true;
		return false;
	}

	public bool Remove(T item)
	{
		if (buffer == null) return false;
		for (int i = 0; i < size; ++i)
		{
			if (EqualityComparer<T>.Default.Equals(buffer[i], item))
			{
				--size;
				buffer[i] = default(T);
				for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
				buffer[size] = default(T);
				return true;
			}
		}
		return false;
	}
}
