using UnityEngine;

/// <summary>
/// The bomb on the ground: planted it blinks and ticks, loose it lies still to be picked.
/// </summary>
public class AExplosive : MonoBehaviour
{
	public GameObject blink;
	public bool planted { get; private set; }

	public void Prepare(bool planted)
	{
		this.planted = planted;
		if (blink != null)
		{
			blink.SetActive(planted);
		}
	}
}
