/*
 * Settings dialog whose buttons are wired in Awake: close hides it, quit exits the game, and
 * custom opens the Layout modal. Reset deletes the stored layout, game options and configs, then
 * refreshes the visible controls and the layout board.
 */
using UnityEngine;

public class OptionsDialog : Dialog {
	public GameObject close;
	public GameObject quitGame;
	public GameObject modeReset;
	public GameObject modeCustom;

	public GameObject buttonGroup;
	public GameObject sliderGroup;

	public override void Awake() {
		UIEventListener.Get(close).onClick += OnClose;
		UIEventListener.Get(quitGame).onClick += OnQuit;
		UIEventListener.Get(modeReset).onClick += OnDefaultMode;
		UIEventListener.Get(modeCustom).onClick += OnCustomMode;
	}

	void onVideo(GameObject go) {
	}

	void OnClose(GameObject go) {
		DialogMgr.Hide(this);
	}

	void OnQuit(GameObject go) {
		Util.Quit ();
	}

	void OnCustomMode(GameObject go) {
		ModalMgr.Load("Layout");
	}

	void OnDefaultMode(GameObject go) {
		LLayout.DeleteAll();
		GameOptions.DeleteAll();
		GlobalConfigs.DeleteConfigs();

		// Turning both groups off and back on runs their children's OnDisable and OnEnable again,
		// so they show the defaults that were just restored.
		buttonGroup.SetActive(false);
		sliderGroup.SetActive(false);
		
		buttonGroup.SetActive(true);
		sliderGroup.SetActive(true);

		if (LayoutBoard.Instance != null) {
			LayoutBoard.Instance.LayoutAll();
		}
	}
}
