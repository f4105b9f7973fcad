using UnityEngine;

/// <summary>
/// The lobby's new-player guide: a panel with the guide's text for the step triggered (buying,
/// equipping...). It sits in the lobby's UI; a tap on it closes it.
/// </summary>
public class GreenHandWizzard : MonoBehaviour
{
	public static GreenHandWizzard instance;

	public GameObject panel;
	public UILabel content;

	void Awake()
	{
		instance = this;
		panel.SetActive(false);
		UIEventListener.Get(panel).onClick += OnPanelClick;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public bool isShow()
	{
		return panel.activeSelf;
	}

	/// <summary>Shows the step the player's progress has reached.</summary>
	public void Trigger()
	{
		Trigger(UserManager.greenHandProgress);
	}

	public void Trigger(int step)
	{
		var guide = GuideConfigs.Instance.GetGuide(step);
		if (guide == null) return;
		content.text = guide.content;
		panel.SetActive(true);
	}

	public void Hide()
	{
		panel.SetActive(false);
	}

	void OnPanelClick(GameObject go)
	{
		Hide();
	}
}
