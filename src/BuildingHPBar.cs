/*
 * Shows a health bar bound to one PlayerData. Show binds the data and activates the bar. Update
 * then sets the slider from hp against hpmax each frame, and it hides the bar once the bound unit
 * is no longer alive.
 */
using UnityEngine;
using client;
using client.data;

/// <summary>
/// The defended building's health bar in a PvE battle.
/// </summary>
public class BuildingHPBar : MonoBehaviour
{
	private static BuildingHPBar instance;

	public UISlider hp;
	private PlayerData data;

	public void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static void Show(PlayerData data)
	{
		if (instance == null) return;
		instance.data = data;
		instance.gameObject.SetActive(true);
	}

	public void Update()
	{
		if (data == null) return;
		// A zero hpmax shows an empty bar instead of dividing by zero.
		hp.sliderValue = data.hpmax > 0 ? Mathf.Clamp01(data.hp / data.hpmax) : 0f;
		if (!data.Alive) gameObject.SetActive(false);
	}
}
