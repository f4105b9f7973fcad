using UnityEngine;

/// <summary>
/// A dropped honor pack: shows its amount and glows for the player whose side dropped it.
/// </summary>
public class ADropHonor : MonoBehaviour
{
	public GameObject highlight;
	public int honor { get; private set; }

	public void Set(int honor, bool providor)
	{
		this.honor = honor;
		if (highlight != null)
		{
			highlight.SetActive(providor);
		}
	}
}
