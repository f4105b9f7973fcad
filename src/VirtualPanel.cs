using UnityEngine;

/// <summary>
/// The touch spot drawn under the right thumb (aim and fire side) while it presses.
/// </summary>
public class VirtualPanel : MonoBehaviour
{
	private static VirtualPanel instance;

	public void Awake()
	{
		instance = this;
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static void Init()
	{
		if (instance != null) instance.gameObject.SetActive(false);
	}

	public static void Press(bool pressed, Vector2 pos)
	{
		if (instance == null) return;
		instance.gameObject.SetActive(pressed);
		if (pressed) Place(instance.transform, pos);
	}

	internal static void Place(Transform spot, Vector2 pos)
	{
		Camera cam = UICamera.mainCamera;
		if (cam == null) return;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
		spot.position = new Vector3(world.x, world.y, spot.position.z);
	}
}
