using UnityEngine;

/// <summary>
/// The in-battle options panel; other panels that open over it hide it.
/// </summary>
public class GameOption : MonoBehaviour
{
	public static GameOption Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
