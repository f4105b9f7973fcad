using UnityEngine;

/// <summary>
/// Damage to the infected, one sprite lit per point.
/// </summary>
public class BioDamageBar : MonoBehaviour
{
	public UISprite[] points;

	public void Set(int value)
	{
		for (int i = 0; i < points.Length; i++)
		{
			points[i].gameObject.SetActive(i < value);
		}
	}
}
