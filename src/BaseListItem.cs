using System.Collections;
using UnityEngine;

/// <summary>
/// One row of a ListComponent: data is its datum, RenderTask draws it.
/// </summary>
public class BaseListItem<T> : MonoBehaviour
{
	[HideInInspector]
	public T data;
	[HideInInspector]
	public bool selected;

	public virtual void Awake()
	{
	}

	protected virtual IEnumerator RenderTask()
	{
		yield break;
	}

	/// <summary>
	/// Draws the row on coMgr's coroutines; null when the row is drawn at once.
	/// </summary>
	public virtual Coroutine Render(MonoBehaviour coMgr)
	{
		return coMgr.StartCoroutine(RenderTask());
	}

	/// <summary>
	/// Draws the row again with its current data.
	/// </summary>
	public virtual void ForceRender()
	{
		Render(this);
	}
}
