// Stand-in for NGUI's buttons: UIButton (enabled through its collider), UIImageButton (a sprite per state, with the
// game's additions: isPressed kept as a state, holdPressed, openSelect and isSelected) and UIButtonScale (scales its
// target while pressed; the game added onScale). Colours and sprites are state only.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;
	public string disabledSprite;

	// A held button that was pressed before a touch stays pressed when the touch ends.
	public bool holdPressed;
	// With openSelect, a selected button keeps the pressed sprite.
	public bool openSelect;

	bool mPressed;
	bool mWasPressed;
	bool mSelected;

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col == null) return;
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateImage();
			}
		}
	}

	public bool isPressed
	{
		get { return mPressed; }
		set { mPressed = value; UpdateImage(); }
	}

	public bool isSelected
	{
		get { return mSelected; }
		set { mSelected = value; UpdateImage(); }
	}

	void OnEnable()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		UpdateImage();
	}

	void UpdateImage()
	{
		if (target == null) return;
		if (!isEnabled) target.spriteName = disabledSprite;
		else if (mPressed || (openSelect && mSelected)) target.spriteName = pressedSprite;
		else target.spriteName = normalSprite;
	}

	void OnPress(bool pressed)
	{
		if (!isEnabled) return;
		if (pressed)
		{
			mWasPressed = mPressed;
			isPressed = true;
		}
		else if (!(holdPressed && mWasPressed))
		{
			isPressed = false;
		}
	}
}

public class UIButtonScale : MonoBehaviour
{
	public delegate void OnScale(bool finished);

	public Transform tweenTarget;
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	// Told false when a press starts scaling the target and true when the release has scaled it back.
	public OnScale onScale;

	Vector3 mScale;
	bool mStarted;

	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			mScale = tweenTarget.localScale;
		}
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		if (isPressed && onScale != null) onScale(false);
		TweenScale tween = TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale);
		tween.method = UITweener.Method.EaseInOut;
		if (!isPressed) tween.onFinished += OnScaledBack;
	}

	void OnScaledBack(UITweener tween)
	{
		tween.onFinished -= OnScaledBack;
		if (onScale != null) onScale(true);
	}
}
