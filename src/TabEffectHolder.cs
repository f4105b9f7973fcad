using UnityEngine;

/// <summary>
/// Highlight effect that follows the selected tab.
/// </summary>
public class TabEffectHolder : MonoBehaviour
{
	public GameObject effect;

	public void Play(GameObject tab)
	{
		effect.transform.position = tab.transform.position;
		Active(true);
	}

	public void Active(bool active)
	{
		effect.SetActive(active);
	}
}
