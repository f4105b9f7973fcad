// Stand-in for NGUI's input controls: UISlider (a value from 0 to 1, with the game's minVal/maxVal range and filled
// background size), UIInput (a text field; the host types into it with Submit) and UIPopupList (a choice among
// items; the game added RawSetSelection). Each raises its change event as NGUI does: its delegate, and the
// eventReceiver's functionName by SendMessage.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public static UISlider current;

	public Transform foreground;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;
	public int numberOfSteps = 0;

	// The range the value is kept in.
	public float minVal = 0f;
	public float maxVal = 1f;

	// The share of the bar that its filled background covers.
	public float filledBackGroundSize = 1f;

	public float rawValue = 1f;

	public float sliderValue
	{
		get
		{
			float val = rawValue;
			if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return val;
		}
		set
		{
			Set(value, false);
		}
	}

	public void SetFilledBackGroundSize(float size)
	{
		filledBackGroundSize = Mathf.Clamp01(size);
	}

	public void Set(float input, bool force)
	{
		float val = Mathf.Clamp(Mathf.Clamp01(input), minVal, maxVal);
		if (val < 0.001f) val = 0f;
		float prevStep = sliderValue;
		rawValue = val;
		float nextStep = sliderValue;
		if (force || prevStep != nextStep)
		{
			current = this;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, nextStep, SendMessageOptions.DontRequireReceiver);
			if (onValueChange != null) onValueChange(nextStep);
			current = null;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public static UIInput current;

	public UILabel label;
	public int maxChars = 0;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	string mDefaultText = "";
	string mText = "";

	// What the label shows while the field is empty.
	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			UpdateLabel();
		}
	}

	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
	}

	// The host's keyboard: the text is typed in (the object hears OnInputChanged, as NGUI sends while typing) and
	// then submitted with the return key.
	public void Submit(string typed)
	{
		string value = typed ?? "";
		if (maxChars > 0 && value.Length > maxChars) value = value.Substring(0, maxChars);
		text = value;
		SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
		current = this;
		if (onSubmit != null) onSubmit(mText);
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		current = null;
	}
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public static UIPopupList current;

	public UILabel textLabel;
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnSelectionChange onSelectionChange;

	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem != value)
			{
				RawSetSelection(value);
				current = this;
				if (onSelectionChange != null) onSelectionChange(mSelectedItem);
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
					eventReceiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
				current = null;
			}
		}
	}

	// Shows the item as selected without telling anyone.
	public void RawSetSelection(string item)
	{
		mSelectedItem = item;
		if (textLabel != null) textLabel.text = item;
	}
}
