using System.Collections;
using UnityEngine;

/// <summary>
/// A queued dialog showing one reward: PrepareResources loads what Draw shows. Its confirm
/// button closes it.
/// </summary>
public abstract class BaseRewardDialog<T> : QueuedDialogImp<T>
{
	public GameObject confirm;

	public override void Awake()
	{
		base.Awake();
		if (confirm != null)
			UIEventListener.Get(confirm).onClick += onConfirm;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine(Render());
	}

	public override IEnumerator Render()
	{
		// A frame passes first, so data given right after the dialog opened is there.
		yield return null;
		yield return StartCoroutine(PrepareResources());
		Draw();
	}

	protected abstract IEnumerator PrepareResources();

	protected abstract void Draw();

	public virtual void onConfirm(GameObject sender)
	{
		DialogMgr.Hide(this);
	}
}
