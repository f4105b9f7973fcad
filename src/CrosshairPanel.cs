using UnityEngine;

/// <summary>
/// Holds the crosshair; it is shown only while the hero is playing (not while a hider chooses
/// its disguise).
/// </summary>
public class CrosshairPanel : MonoBehaviour
{
	public static bool Playing;

	public GameObject crosshair;

	public void Update()
	{
		if (crosshair != null && crosshair.activeSelf != Playing)
		{
			crosshair.SetActive(Playing);
		}
	}
}
