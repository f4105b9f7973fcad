/*
 * Flashes a hit or a miss marker for duration seconds after each shot, through the static Show
 * that other code calls.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Flashes beside the crosshair after each of the hero's shots: hit or miss.
/// </summary>
public class FlukeIndicator : MonoBehaviour
{
	private static FlukeIndicator instance;

	public GameObject hit;
	public GameObject miss;
	public float duration = 0.2f;

	public void Awake()
	{
		instance = this;
		NGUITools.SetActive(hit, false);
		NGUITools.SetActive(miss, false);
	}

	public void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static void Show(bool hitted)
	{
		// Coroutines cannot start on an inactive object, so the call is dropped then.
		if (instance == null || !instance.gameObject.activeInHierarchy) return;
		// Stopping the previous flash first lets a quick second shot show its own marker for a
		// full duration, instead of being hidden early by the old coroutine.
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.Flash(hitted));
	}

	private IEnumerator Flash(bool hitted)
	{
		NGUITools.SetActive(hit, hitted);
		NGUITools.SetActive(miss, !hitted);
		yield return new WaitForSeconds(duration);
		NGUITools.SetActive(hit, false);
		NGUITools.SetActive(miss, false);
	}
}
