using UnityEngine;

/// <summary>
/// A game pad's controls for the hero, when one is connected. Reboot drops any held input (a
/// held trigger or stick) after a death or a round's end.
/// </summary>
public class GamePadInput : MonoBehaviour
{
	public static GamePadInput Instance { get; private set; }

	private bool firing;
	private Vector2 stick;

	public void Awake()
	{
		Instance = this;
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void Reboot()
	{
		firing = false;
		stick = Vector2.zero;
	}
}
