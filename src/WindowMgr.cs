using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Opens windows by name and keeps the one shown (current) with the way back to the ones before.
/// A window's view is the asset preloaded under its name, else the bundle "UI/Windows/name" (see
/// AssetLoader); it is made once, under the active object named "UIAnchor" when there is one,
/// named after the window, and kept until Release. onWindowChanged fires with the new window
/// before the old one closes, so the old one hears of it. After a Release (a battle), the first
/// window made again fires onSceneReload.
/// </summary>
public static class WindowMgr
{
	public const string Path = "UI/Windows/";

	private static readonly Dictionary<string, Window> windows = new Dictionary<string, Window>();
	private static readonly List<Window> history = new List<Window>();
	private static bool released;
	private static AssetLoader screenLoader;

	public static event Action<Window> onWindowChanged;
	public static event Action onSceneReload;

	public static Window current { get; private set; }

	/// <summary>No window transition is animated here, so none is ever playing.</summary>
	public static bool isAnimationPlaying
	{
		get { return false; }
	}

	/// <summary>
	/// Makes the screen whose view is the bundle path + name, inactive, named after it. Null when
	/// the view is missing.
	/// </summary>
	internal static GameObject CreateScreen(string path, string name)
	{
		if (screenLoader == null)
		{
			GameObject holder = new GameObject("ScreenLoader");
			Object.DontDestroyOnLoad(holder);
			screenLoader = holder.AddComponent<AssetLoader>();
		}
		string bundle = path + name;
		// A screen preloaded under its name (the battle's, in "fightPreload") is the one made.
		GameObject prefab = AssetLoader.getResource<GameObject>(name);
		if (prefab == null)
		{
			screenLoader.CreateFromFile(bundle);
			prefab = AssetLoader.getResource<GameObject>(bundle);
		}
		if (prefab == null)
		{
			Debug.LogError("no view " + bundle);
			return null;
		}
		GameObject anchor = GameObject.Find("UIAnchor");
		GameObject go = anchor != null ? NGUITools.AddChild(anchor, prefab) : (GameObject)Object.Instantiate(prefab);
		screenLoader.Release(bundle);
		go.name = name;
		go.SetActive(false);
		return go;
	}

	public static Window GetWindow(string name)
	{
		Window window;
		if (windows.TryGetValue(name, out window) && window != null)
			return window;
		GameObject go = CreateScreen(Path, name);
		if (go == null)
			return null;
		window = go.GetComponent<Window>();
		windows[name] = window;
		if (released)
		{
			released = false;
			if (onSceneReload != null)
				onSceneReload();
		}
		return window;
	}

	public static Window LoadWindow(string name)
	{
		Window window = GetWindow(name);
		if (window != null)
			Show(window);
		return window;
	}

	/// <summary>
	/// Like LoadWindow, but a window already current is shown and rendered again.
	/// </summary>
	public static Window LoadWindowForce(string name)
	{
		Window window = GetWindow(name);
		if (window == null)
			return null;
		if (window == current)
		{
			window.gameObject.SetActive(false);
			current = null;
		}
		Show(window, false);
		return window;
	}

	/// <summary>
	/// Shows window as the current one. record keeps the one before for GoBack.
	/// </summary>
	public static void Show(Window window, bool record = true, bool animate = true)
	{
		if (window == null)
			return;
		if (window == current)
		{
			if (!window.gameObject.activeSelf)
				ShowCurrent();
			return;
		}
		if (onWindowChanged != null)
			onWindowChanged(window);
		Window old = current;
		history.Remove(window);
		if (old != null)
		{
			if (record)
				history.Add(old);
			old.gameObject.SetActive(false);
		}
		current = window;
		window.gameObject.SetActive(true);
		window.StartCoroutine(window.Render());
	}

	/// <summary>
	/// Closes window; when it is the current one, the one before it comes back, if any.
	/// </summary>
	public static void Hide(Window window)
	{
		if (window == null)
			return;
		if (window == current)
		{
			GoBack(null);
			if (current == window)
			{
				// Nothing to go back to: no window is left shown.
				window.gameObject.SetActive(false);
				current = null;
			}
		}
		else
		{
			history.Remove(window);
			window.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the window before the current one; the current one is not recorded again.
	/// </summary>
	public static void GoBack(GameObject sender)
	{
		while (history.Count > 0)
		{
			Window previous = history[history.Count - 1];
			history.RemoveAt(history.Count - 1);
			if (previous != null)
			{
				Show(previous, false);
				return;
			}
		}
	}

	/// <summary>
	/// Hides the current window (a battle or a modal over it) without leaving it.
	/// </summary>
	public static void HideCurrent()
	{
		if (current != null)
			current.gameObject.SetActive(false);
	}

	public static void ShowCurrent()
	{
		if (current != null && !current.gameObject.activeSelf)
		{
			current.gameObject.SetActive(true);
			current.StartCoroutine(current.Render());
		}
	}

	/// <summary>
	/// Destroys every window, before a scene change.
	/// </summary>
	public static void Release()
	{
		foreach (Window window in windows.Values)
		{
			if (window != null)
				Object.Destroy(window.gameObject);
		}
		windows.Clear();
		history.Clear();
		current = null;
		released = true;
	}
}
