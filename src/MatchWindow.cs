using UnityEngine;

/// <summary>
/// The league window: its tab bar shows one of the league's panels at a time (the tab's name +
/// "Panel"), the home panel first.
/// </summary>
public class MatchWindow : SubPanelWindow
{
	public GameObject[] tabs;

	public override void Awake()
	{
		base.Awake();
		foreach (GameObject tab in tabs)
			UIEventListener.Get(tab).onClick += OnTab;
	}

	public void OnEnable()
	{
		ShowSubPanel("HomePanel");
	}

	void OnTab(GameObject tab)
	{
		ShowSubPanel(tab.name + "Panel");
	}
}
