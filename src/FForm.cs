using UnityEngine;

/// <summary>
/// A panel over the current window, opened by name through FormMgr.
/// </summary>
public class FForm : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
	}
}
