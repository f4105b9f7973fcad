using UnityEngine;

/// <summary>
/// A guiding arrow that points at a button the player should press, such as revive.
/// </summary>
public class Indicators : MonoBehaviour
{
	public static Indicators Instance { get; private set; }

	public GameObject arrow;

	void Awake()
	{
		Instance = this;
		arrow.SetActive(false);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void IndicateRelive(GameObject button)
	{
		arrow.transform.position = button.transform.position;
		arrow.SetActive(true);
	}

	public void Close()
	{
		arrow.SetActive(false);
	}
}
