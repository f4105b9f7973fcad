using UnityEngine;

/// <summary>
/// duarable bar display
/// </summary>
public class DurableBar : MonoBehaviour
{
	/// <summary>
	/// bar.
	/// </summary>
	public UISlider durable;
}
