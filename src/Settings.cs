using UnityEngine;

/// <summary>
/// The battle's settings button: it opens a small panel with the way out of the match.
/// ResetPanel folds the panel back.
/// </summary>
public class Settings : MonoBehaviour
{
	public static Settings Instance { get; private set; }

	public GameObject toggle;
	public GameObject panel;
	public GameObject quit;

	public void Awake()
	{
		Instance = this;
		UIEventListener.Get(toggle).onClick += OnToggle;
		UIEventListener.Get(quit).onClick += OnQuit;
		ResetPanel();
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void ResetPanel()
	{
		NGUITools.SetActive(panel, false);
	}

	void OnToggle(GameObject go)
	{
		NGUITools.SetActive(panel, !panel.activeSelf);
	}

	void OnQuit(GameObject go)
	{
		ResetPanel();
		DialogMgr.Load("QuitWarning");
	}
}
