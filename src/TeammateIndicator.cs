using UnityEngine;

/// <summary>
/// Marks on the screen's edge pointing at the hero's living teammates; shown while the hero
/// plays (or watches), hidden while it chooses its equipment.
/// </summary>
public class TeammateIndicator : MonoBehaviour
{
	private static TeammateIndicator instance;

	public void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static void Show()
	{
		if (instance != null) instance.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		if (instance != null) instance.gameObject.SetActive(false);
	}
}
