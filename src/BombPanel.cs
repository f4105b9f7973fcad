using UnityEngine;

/// <summary>
/// Bomb-mode buttons: plant or defuse the bomb, and take supplies inside a supply area. The
/// portable mark tells the hero it carries the bomb.
/// </summary>
public class BombPanel : MonoBehaviour
{
	public static BombPanel Instance { get; private set; }

	public GameObject portable;
	public GameObject supply;

	public void Awake()
	{
		Instance = this;
		UIEventListener.Get(supply).onClick += OnSupply;
		Hide();
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void ShowPortable(bool visible)
	{
		NGUITools.SetActive(portable, visible);
	}

	public void ShowSupply(bool visible)
	{
		NGUITools.SetActive(supply, visible);
	}

	/// <summary>
	/// Adding supplies was cancelled: only the supply button goes.
	/// </summary>
	public void HideOnAddingCancel()
	{
		NGUITools.SetActive(supply, false);
	}

	public void Hide()
	{
		NGUITools.SetActive(portable, false);
		NGUITools.SetActive(supply, false);
	}

	void OnSupply(GameObject go)
	{
		if (GameUIFacade.onSupplying != null)
		{
			GameUIFacade.onSupplying(true);
		}
	}
}
