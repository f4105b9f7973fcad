using UnityEngine;

/// <summary>
/// Previous and next arrows of a paged grid: each shows only while there is a page that way.
/// </summary>
public class SlipGroup : MonoBehaviour
{
	public GameObject prev;
	public GameObject next;

	public void Set(int current, int max)
	{
		prev.SetActive(current > 0);
		next.SetActive(current < max);
	}
}
