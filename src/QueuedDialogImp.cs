using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A dialog shown once per datum given to SetData: curData is the one on show. On closing, the
/// dialog queues itself again while data is left.
/// </summary>
public class QueuedDialogImp<T> : Dialog
{
	private readonly Queue<T> datas = new Queue<T>();

	public T curData
	{
		get { return datas.Count > 0 ? datas.Peek() : default(T); }
	}

	public void SetData(T data)
	{
		datas.Enqueue(data);
	}

	public virtual IEnumerator Render()
	{
		yield break;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		if (datas.Count > 0)
			datas.Dequeue();
		if (datas.Count > 0)
			DialogMgr.queueDialog(gameObject.name);
	}
}
