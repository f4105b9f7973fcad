using UnityEngine;

/// <summary>
/// A toolbar whose buttons are tabs: the pressed tab stays selected and the one before is let go;
/// choosing the selected tab again does nothing.
/// </summary>
public class TabToolbar : IToolbar
{
	public override void OnPressed(GameObject sender)
	{
		UIImageButton button = sender.GetComponent<UIImageButton>();
		if (button == null || button.isPressed)
			return;
		if (lastSelected == button)
		{
			SetSelectedState(button, true);
			return;
		}
		SetSelectedState(lastSelected, false);
		lastSelected = button;
		SetSelectedState(button, true);
		OnAction(sender);
	}
}
