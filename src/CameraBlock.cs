using UnityEngine;

/// <summary>
/// Blinds the seeker's camera while the view block covers the screen.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraBlock : MonoBehaviour
{
	public static bool blocked;

	void LateUpdate()
	{
		GetComponent<Camera>().enabled = !blocked;
	}
}
