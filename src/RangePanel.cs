using UnityEngine;

/// <summary>
/// The firing range's end notice: why the run stopped (time up, ammo out, health out).
/// </summary>
public class RangePanel : MonoBehaviour
{
	public static RangePanel Instance { get; private set; }

	public UISprite reason;

	public void Awake()
	{
		Instance = this;
		NGUITools.SetActive(reason.gameObject, false);
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void ShowNoTime() { Show("Range_NoTime"); }
	public void ShowNoAmmo() { Show("Range_NoAmmo"); }
	public void ShowNoHP() { Show("Range_NoHP"); }

	private void Show(string sprite)
	{
		reason.spriteName = sprite;
		NGUITools.SetActive(reason.gameObject, true);
	}
}
