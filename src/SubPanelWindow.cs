using System.Collections;
using UnityEngine;

/// <summary>
/// A window showing one of its child panels at a time, found by name among its descendants; a
/// panel shown is told OnShow. A window with a defaultPanel shows it at its first render, and tells
/// the current panel OnShow each time the window renders.
/// </summary>
public class SubPanelWindow : Window
{
	public string defaultPanel;

	protected GameObject currentPanel;

	protected override IEnumerator RenderTask()
	{
		if (string.IsNullOrEmpty(defaultPanel))
			yield break;
		if (currentPanel == null)
			ShowSubPanel(defaultPanel);
		else
			currentPanel.SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
	}

	public void ShowSubPanel(string panelName)
	{
		if (currentPanel != null && currentPanel.name == panelName)
			return;
		Transform panel = FindDeep(transform, panelName);
		if (panel == null)
			return;
		if (currentPanel != null)
			currentPanel.SetActive(false);
		currentPanel = panel.gameObject;
		currentPanel.SetActive(true);
		OnCurrentPanelChanged();
		currentPanel.SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void OnCurrentPanelChanged()
	{
	}

	private static Transform FindDeep(Transform parent, string childName)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == childName)
				return child;
			Transform found = FindDeep(child, childName);
			if (found != null)
				return found;
		}
		return null;
	}
}
