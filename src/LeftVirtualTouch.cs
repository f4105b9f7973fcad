using UnityEngine;

/// <summary>
/// The touch spot drawn under the left thumb (move side) while it presses.
/// </summary>
public class LeftVirtualTouch : MonoBehaviour
{
	private static LeftVirtualTouch instance;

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
		if (pressed) VirtualPanel.Place(instance.transform, pos);
	}
}
