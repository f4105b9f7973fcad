using UnityEngine;

/// <summary>
/// A touch spot drawn under a thumb while it presses; each kind (T) has one on screen.
/// </summary>
public class TouchSpot<T> : MonoBehaviour where T : TouchSpot<T>
{
	private static T instance;

	public void Awake()
	{
		instance = (T)this;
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

	static void Place(Transform spot, Vector2 pos)
	{
		Camera cam = UICamera.mainCamera;
		if (cam == null) return;
		Vector3 world = cam.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
		spot.position = new Vector3(world.x, world.y, spot.position.z);
	}
}
