using UnityEngine;

/// <summary>
/// The badge on a button: Changed shows or hides it.
/// </summary>
public class FlagHolder : MonoBehaviour
{
	public GameObject flag;

	public static void Changed(FlagHolder holder, bool on)
	{
		NGUITools.SetActive(holder.flag, on);
	}
}
