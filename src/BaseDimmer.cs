using System;
using UnityEngine;

/// <summary>
/// A dark layer shown behind dialogs or modals. The mask object takes the touches meant for the
/// screens underneath; a tap on it calls backgroundClickedDelegate. dimmerShow tells listeners
/// when any dimmer is shown (true) or hidden (false).
/// </summary>
public class BaseDimmer : MonoBehaviour
{
	public static event Action<bool> dimmerShow;

	/// <summary>The dark layer with the collider.</summary>
	public GameObject mask;
	/// <summary>The waiting sign shown while something loads.</summary>
	public GameObject loading;

	public Action backgroundClickedDelegate;

	public bool isShowed { get; private set; }

	public virtual void Awake()
	{
		if (mask != null)
		{
			UIEventListener.Get(mask).onClick += OnBackgroundClicked;
			mask.SetActive(false);
		}
		if (loading != null)
			loading.SetActive(false);
	}

	public void Show(bool dim, bool showLoading = false)
	{
		if (mask != null)
			mask.SetActive(dim);
		if (loading != null)
			loading.SetActive(showLoading);
		isShowed = true;
		if (dimmerShow != null)
			dimmerShow(true);
	}

	public void Hide()
	{
		if (mask != null)
			mask.SetActive(false);
		if (loading != null)
			loading.SetActive(false);
		isShowed = false;
		if (dimmerShow != null)
			dimmerShow(false);
	}

	void OnBackgroundClicked(GameObject go)
	{
		if (backgroundClickedDelegate != null)
			backgroundClickedDelegate();
	}
}
