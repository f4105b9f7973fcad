using UnityEngine;

/// <summary>
/// A dialog with a close button.
/// </summary>
public class CloseDialog : Dialog
{
	public GameObject close;

	public override void Awake()
	{
		base.Awake();
		if (close != null)
			UIEventListener.Get(close).onClick += OnClose;
	}

	protected virtual void OnClose(GameObject go)
	{
		DialogMgr.Hide(this);
	}
}
