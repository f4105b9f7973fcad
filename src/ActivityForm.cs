using UnityEngine;

/// <summary>
/// The activities window: one panel per kind of activity; Render opens the one asked for.
/// </summary>
public class ActivityForm : Window
{
	public enum PanelType
	{
		Packs,
	}

	public GameObject[] panels;

	public void Render(PanelType type)
	{
		for (int i = 0; i < panels.Length; ++i)
		{
			panels[i].SetActive(i == (int)type);
		}
	}
}
