/*
 * Room panel used while watching. It shows the watcher count, the room's mode name and auto-aim
 * state, and a ready button that sends a watch-ready request. While enabled it redraws on the
 * fight manager's watch-info and watch-ready events. The mode-select button, found as the mode
 * label's parent, is disabled when the panel is enabled.
 */
using com.syvanex.room;
using UnityEngine;

public class ObservePanel : MonoBehaviour
{
	public UILabel gamemode;
	public UILabel humans;
	public UIImageButton readyButton;
	public UIImageButton autoAim;

	private UIButton modeselect;

	// Use this for initialization
	public void Awake()
	{
		UIEventListener.Get(readyButton.gameObject).onClick += OnReady;
		modeselect = gamemode.transform.parent.GetComponent<UIButton> ();
	}
	
	public void OnEnable()
	{
		if (modeselect != null) {
			modeselect.isEnabled = false;
		}
		FightManager.WatchReadyChanged += OnWatchReadyChanged;
		FightManager.WatchInfoChanged += Invalidate;
		Invalidate();
	}

	public void OnDisable()
	{
		FightManager.WatchReadyChanged -= OnWatchReadyChanged;
		FightManager.WatchInfoChanged -= Invalidate;
	}

	private void OnReady(GameObject go)
	{
		FightManager.WatchReady(CurrentRoom.instance.id, 1);
	}

	private void OnWatchReadyChanged()
	{
		// The ready button is clickable only while watchReady is 0.
		readyButton.isEnabled = FightManager.watchReady == 0;
	}

	private void Invalidate()
	{
		humans.text = TextPool.Get(556, FightManager.watchCurrent, FightManager.watchMixim);
		gamemode.text = EquipCondition.GetModeName(CurrentRoom.instance.gamemode, CurrentRoom.instance.equiplimitid);
		autoAim.isPressed = CurrentRoom.instance.isAutioAim;
		OnWatchReadyChanged();
	}
}
