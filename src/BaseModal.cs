using UnityEngine;

/// <summary>
/// A box over windows and dialogs, opened by name through ModalMgr, with the ModalDimmer behind
/// it. Each modal has its own loader, released when it closes.
/// </summary>
public class BaseModal : MonoBehaviour
{
	[HideInInspector]
	public AssetLoader loader;

	public virtual void Awake()
	{
		loader = GetComponent<AssetLoader>();
		if (loader == null)
			loader = gameObject.AddComponent<AssetLoader>();
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
		if (loader != null)
			loader.Release();
	}
}
