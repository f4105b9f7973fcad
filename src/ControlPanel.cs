/*
 * Slides one of four toolbars in and out with a single TweenTransform. Toggle picks the toolbar
 * for a tab and flips visibility. Show activates that toolbar and resets it to "All" when it
 * differs from the last one shown. Hide plays the tween backwards and leaves deactivation to the
 * tween's finish callback.
 */
using UnityEngine;

public class ControlPanel : MonoBehaviour {
	public WeaponControl weaponControl;
	public ArmorControl armorControl;
	public GrenadeControl grenadeControl;
	public GoodControl goodControl;

	TweenTransform tweenTransform;

	bool isVisible = false;
	IToolbar toolbar;
	IToolbar oldbar;

	GameObject current
	{
		get
		{
			return (toolbar != null) ? toolbar.gameObject : null;
		}
	}

	public void Awake()
	{
		tweenTransform = gameObject.GetComponent<TweenTransform>();
		tweenTransform.enabled = false;
		gameObject.SetActive(true);
	}

	void Show()
	{
		NGUITools.SetActive(current, true);

		if (oldbar == null || oldbar != toolbar)
		{
			toolbar.SetDefault("All");
		}

		oldbar = toolbar;
		tweenTransform.onFinished -= _Hide;
		tweenTransform.Play(true);
	}

	public void Hide()
	{
		if ( current == null ) {
			return;
		}

		isVisible = false;
		tweenTransform.Play(false);
		// The toolbar is deactivated and cleared only after the hide tween finishes. _Hide
		// unsubscribes itself, and a Show before the tween finishes cancels it.
		tweenTransform.onFinished += _Hide;
	}

	void _Hide(UITweener tweener)
	{
		tweenTransform.onFinished -= _Hide;
		if (current != null)
		{
			NGUITools.SetActive(current, false);
			toolbar = null;
		}
	}

	public void OnDisable()
	{
		tweenTransform.Reset(true);
		// Clearing oldbar makes the next Show reset its toolbar to "All" again.
		oldbar = toolbar = null;
	}

	public void Toggle(int tab)
	{
		switch(tab)
		{
		case 1:
			toolbar = weaponControl;
			break;
		case 3:
			toolbar = grenadeControl;
			break;
		case 2:
			toolbar = armorControl;
			break;
		case 4:
			toolbar = goodControl;
			break;
		default:
			return;
		}

		// Visibility flips on every call whatever the tab. Pressing another tab while the panel is
		// visible therefore runs Hide, with toolbar already pointing at the newly chosen bar.
		isVisible = !isVisible;
		if(isVisible)
		{ Show(); }
		else
		{ Hide(); }
	}
}
