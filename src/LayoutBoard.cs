using UnityEngine;

/// <summary>
/// The board for arranging the battle controls; LayoutAll puts them where LLayout says.
/// </summary>
public class LayoutBoard : MonoBehaviour
{
	public static LayoutBoard Instance { get; private set; }

	public Transform trigger;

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

	public void LayoutAll()
	{
		trigger.position = LLayout.TriggerRect.center;
	}
}
