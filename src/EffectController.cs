using System.Collections;
using UnityEngine;

/// <summary>
/// Shows an effect object: Play(true, life, scale, delay) shows it at that scale after delay for
/// life seconds (0: until the next Play), restarting its particles; Play(false, ...) hides it.
/// </summary>
public class EffectController : MonoBehaviour
{
	public void Play(bool show, float life, float scale, float delay)
	{
		StopAllCoroutines();
		if (!show)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		StartCoroutine(PlayTask(life, scale, delay));
	}

	private IEnumerator PlayTask(float life, float scale, float delay)
	{
		Transform trans = transform;
		if (delay > 0)
		{
			// Kept active so this coroutine runs, but too small to be seen until the delay ends.
			trans.localScale = Vector3.zero;
			yield return new WaitForSeconds(delay);
		}
		trans.localScale = Vector3.one * scale;
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.Clear();
			ps.Play();
		}
		if (life > 0)
		{
			yield return new WaitForSeconds(life);
			gameObject.SetActive(false);
		}
	}
}
