/*
 * Quick-message picker. On enable its labels are filled from one of two phrase lists, chosen by
 * whether the current user owns the room. Clicking a button passes that button's label text to
 * onSelected and closes the dialog. The callback is cleared on disable, so it must be set again
 * for each opening.
 */
using System;
using UnityEngine;


public class QuickChat : Dialog {
	public GameObject[] btns;
	public UILabel[] contents;

	public System.Action<string> onSelected;

	public string[] ownerWords = new string[] {
		"请大家都准备一下！", "请等一下我，谢谢！", "大家匀一匀撒！", "血战到底进来吧！", "钓鱼岛是中国的！",
	};
	public string[] actorWords = new string[] {
		"请开始游戏！", "请把不准备的人踢掉？", "请等一下我, 谢谢！", "房主换张地图吧！", "钓鱼岛是中国的！",
	};
	public override void Awake() {
		base.Awake();
		foreach(GameObject go in btns)
			UIEventListener.Get(go).onClick += OnMessage;
	}

	void OnMessage(GameObject sender) {
		// Buttons and labels are matched by index, so contents must be at least as long as btns.
		for(int i=0; i<btns.Length; i++) {
			if (btns[i] == sender) {
				if (onSelected != null) {
					onSelected(contents[i].text);
				}
			}
		}

		DialogMgr.Hide(this);
	}

	public override void OnEnable() {
		base.OnEnable ();
		// A click on the dimmed background closes the dialog; OnDisable clears this delegate.
		UIDimmer.instance.backgroundClickedDelegate = OnClose;

		string[] texts = CurrentRoom.instance.isOwner (UserManager.GetUserId ()) ?
							ownerWords : actorWords;
		for (int i = 0; i < contents.Length && i < texts.Length; ++i) {
			contents[i].text = texts[i];
		}
	}

	void OnClose() {
		DialogMgr.Hide (this);
	}

	public override void OnDisable() {
		base.OnDisable ();
		UIDimmer.instance.backgroundClickedDelegate = null;
		onSelected = null;
	}

}
