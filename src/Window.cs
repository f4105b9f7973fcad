using System.Collections;
using UnityEngine;

/// <summary>
/// A full screen of the game, opened by name through WindowMgr; one is current at a time. Each
/// window has its own loader for the icons it shows, released when it closes (Release). Render runs
/// RenderTask each time the window is shown, with IsRendering set meanwhile.
/// </summary>
public class Window : MonoBehaviour
{
	/// <summary>The window covers the whole screen.</summary>
	public bool fullScreen;

	[HideInInspector]
	public AssetLoader loader;

	public bool IsRendering { get; set; }

	public virtual void Awake()
	{
		loader = GetComponent<AssetLoader>();
		if (loader == null)
			loader = gameObject.AddComponent<AssetLoader>();
	}

	public virtual void OnDisable()
	{
		Release();
	}

	/// <summary>
	/// Ends the rendering and drops the icons the window loaded.
	/// </summary>
	public void Release()
	{
		IsRendering = false;
		if (loader != null)
			loader.Release();
	}

	public virtual void OnDestroy()
	{
	}

	/// <summary>
	/// Rendering needs the window shown: coroutines run only on active objects.
	/// </summary>
	protected bool IsPrepared()
	{
		return gameObject.activeInHierarchy;
	}

	public virtual IEnumerator Render()
	{
		if (!IsPrepared())
			yield break;
		IsRendering = true;
		yield return StartCoroutine(RenderTask());
		IsRendering = false;
	}

	protected virtual IEnumerator RenderTask()
	{
		yield break;
	}

	public virtual void ResetWindowState()
	{
	}
}
