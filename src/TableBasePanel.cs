/*
 * Base panel with overridable lifecycle hooks and an empty Render.
 */
using UnityEngine;

public abstract class TableBasePanel : MonoBehaviour
{
	protected virtual void Awake()
	{
	}
	
	protected virtual void OnEnable()
	{
	}
	
	protected virtual void OnDisable()
	{
	}
	
	public virtual void Render()
	{
	}
}
