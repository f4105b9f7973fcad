/*
 * Quit confirmation whose text depends on whether the local player is an observer. Confirm
 * disables itself and invokes the shared onQuit callback; cancel only hides the dialog.
 */
using UnityEngine;

public class QuitWarning : Dialog {
	public UIButton confirm;
	public UIButton cancel;
	public UILabel content;

	public override void Awake() {
		UIEventListener.Get(confirm.gameObject).onClick += OnConfirm;
		UIEventListener.Get(cancel.gameObject).onClick += OnCancel;

		// Falls back to a child named Content when no label was assigned.
		if (content == null) {
			var label = transform.FindChild("Content");
			if (label != null)
				content = label.GetComponent<UILabel>();
		}
	}

	public override void OnEnable() {
		base.OnEnable();
		// Re-enabled on each opening, because a confirm click leaves it disabled to block repeated
		// quit calls.
		confirm.isEnabled = true;
		if (content != null) {
			content.text = TextPool.Get(
				client.DataPool.IsObserver ? 541 : 540);
		}
	}

	void OnConfirm(GameObject go) {
		confirm.isEnabled = false;
		if (GameUIFacade.onQuit != null)
			GameUIFacade.onQuit();
	}

	void OnCancel(GameObject go) {
		DialogMgr.Hide(this);
	}
}
