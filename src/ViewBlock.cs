using UnityEngine;

/// <summary>
/// Covers the screen (hide-and-seek: the seekers see nothing while the hiders hide).
/// </summary>
public class ViewBlock : MonoBehaviour
{
	private static ViewBlock instance;

	public void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static void Show(bool visible)
	{
		CameraBlock.blocked = visible;
		if (instance != null) instance.gameObject.SetActive(visible);
	}
}
