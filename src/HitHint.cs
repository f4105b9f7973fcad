using UnityEngine;

/// <summary>
/// The hit marker around the crosshair; it shows how much damage the hero's last shot did.
/// </summary>
public class HitHint : MonoBehaviour
{
	public UILabel value;
	public int hit { get; private set; }

	public void SetHit(int hit)
	{
		this.hit = hit;
		if (value != null)
		{
			value.text = hit.ToString();
		}
	}
}
