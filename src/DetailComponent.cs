using System.Collections;
using UnityEngine;

/// <summary>
/// A panel showing the details of one datum; the screen sets data and starts Render.
/// </summary>
public class DetailComponent<T> : MonoBehaviour
{
	[HideInInspector]
	public T data;

	public virtual void Awake()
	{
	}

	public virtual IEnumerator Render()
	{
		yield break;
	}

	/// <summary>
	/// The loader of the window the panel is in.
	/// </summary>
	protected AssetLoader GetLoader()
	{
		Window window = NGUITools.FindInParents<Window>(gameObject);
		return window != null ? window.loader : WindowMgr.current.loader;
	}
}
