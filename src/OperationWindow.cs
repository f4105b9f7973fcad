using UnityEngine;

/// <summary>
/// The battle's controls window: the common action buttons, or the hider's controls in
/// hide-and-seek.
/// </summary>
public class OperationWindow : Window
{
	public enum Type
	{
		Common,
		Hider,
	}

	public GameObject common;
	public GameObject hider;

	public static void Show(Type type)
	{
		OperationWindow window = WindowMgr.GetWindow("OperationWindow") as OperationWindow;
		if (window == null) return;
		NGUITools.SetActive(window.common, type == Type.Common);
		NGUITools.SetActive(window.hider, type == Type.Hider);
	}
}
