using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bar of image buttons, by name. A press or release of a button calls OnPressed; by default a
/// release calls OnAction, which calls the toolbar's method "on" + the button's name.
/// </summary>
public class IToolbar : MonoBehaviour
{
	protected readonly Dictionary<string, UIImageButton> ToolbarButtons = new Dictionary<string, UIImageButton>();
	protected UIImageButton lastSelected;

	public virtual void Awake()
	{
		foreach (UIImageButton button in GetComponentsInChildren<UIImageButton>(true))
		{
			ToolbarButtons[button.name] = button;
			UIEventListener.Get(button.gameObject).onPress += OnButtonPress;
		}
	}

	private void OnButtonPress(GameObject sender, bool pressed)
	{
		OnPressed(sender);
	}

	public virtual void OnPressed(GameObject sender)
	{
		UIImageButton button = sender.GetComponent<UIImageButton>();
		if (button == null || !button.isPressed)
			OnAction(sender);
	}

	public virtual void OnAction(GameObject sender)
	{
		SendMessage("on" + sender.name, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Selects the button of that name alone and does its action.
	/// </summary>
	public void SetDefault(string buttonName)
	{
		UIImageButton button = Select(buttonName);
		if (button != null)
			OnAction(button.gameObject);
	}

	/// <summary>
	/// Selects the button of that name alone, without its action.
	/// </summary>
	public UIImageButton Select(string buttonName)
	{
		UIImageButton button = GetButton(buttonName);
		if (button == null)
			return null;
		if (lastSelected != null && lastSelected != button)
			SetSelectedState(lastSelected, false);
		lastSelected = button;
		SetSelectedState(button, true);
		return button;
	}

	protected UIImageButton GetButton(string buttonName)
	{
		UIImageButton button;
		ToolbarButtons.TryGetValue(buttonName, out button);
		return button;
	}

	protected void SetSelectedState(UIImageButton button, bool selected)
	{
		if (button != null)
			button.isPressed = selected;
	}
}
