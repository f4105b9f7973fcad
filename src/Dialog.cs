using UnityEngine;

/// <summary>
/// A box over the current window, opened by name through DialogMgr, with the UIDimmer behind it.
/// Buttons whose view sends OnAction call the dialog's method "on" + the button's name; onClose
/// closes it. A dialog that loads icons makes its own loader with InitLoader; it is released when
/// the dialog closes.
/// </summary>
public class Dialog : MonoBehaviour
{
	[HideInInspector]
	public AssetLoader loader;

	public virtual void Awake()
	{
	}

	public virtual void OnEnable()
	{
	}

	public virtual void OnDisable()
	{
		if (loader != null)
			loader.Release();
	}

	protected void InitLoader()
	{
		loader = GetComponent<AssetLoader>();
		if (loader == null)
			loader = gameObject.AddComponent<AssetLoader>();
	}

	public virtual void OnAction(GameObject sender)
	{
		SendMessage("on" + sender.name, SendMessageOptions.DontRequireReceiver);
	}

	public void onClose()
	{
		DialogMgr.Hide(this);
	}
}
