using System.Collections;
using UnityEngine;

/// <summary>
/// The clan window ("NewClanWindow"): opens on the panel that panelType names (the child of
/// that name under panels).
/// </summary>
public class ClanWindow : Window
{
	public enum PanelType
	{
		ALL,
		SELECT,
		Info,
		Hall,
		Craft,
	}

	public static PanelType panelType;

	public Transform panels;

	protected override IEnumerator RenderTask()
	{
		foreach (Transform panel in panels)
		{
			NGUITools.SetActive(panel.gameObject, panel.name == panelType.ToString());
		}
		yield break;
	}
}
