using System.Collections;
using UnityEngine;

/// <summary>
/// Warning glitter: once begun, the target blinks every gap seconds.
/// </summary>
public class GlitterControl : MonoBehaviour
{
	public GameObject target;
	public float gap = 0.5f;

	bool running;

	public void Begin()
	{
		if (!running)
		{
			running = true;
			StartCoroutine(Blink());
		}
	}

	IEnumerator Blink()
	{
		while (true)
		{
			target.SetActive(!target.activeSelf);
			yield return new WaitForSeconds(gap);
		}
	}
}
