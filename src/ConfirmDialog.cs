/// <summary>
/// A dialog asking for a confirmation: its Confirm button calls onConfirm and its Cancel button
/// onCancel (through OnAction). Subclasses do the confirmed work in onConfirm.
/// </summary>
public class ConfirmDialog : Dialog
{
	public virtual void onConfirm()
	{
	}

	public virtual void onCancel()
	{
		DialogMgr.Hide(this);
	}
}
