using UnityEngine;

/// <summary>
/// A form with a close button.
/// </summary>
public class CloseForm : FForm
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
		FormMgr.Hide(this);
	}
}
