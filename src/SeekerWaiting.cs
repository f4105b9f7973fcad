using System.Collections;
using UnityEngine;

/// <summary>
/// Hide-and-seek: the seekers' blind wait while the hiders choose and hide, counted down on
/// screen; it closes when the round starts.
/// </summary>
public class SeekerWaiting : MonoBehaviour
{
	public static SeekerWaiting Instance { get; private set; }

	public UILabel countdown;

	public void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void Rechoose(int seconds)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Countdown(seconds));
	}

	private IEnumerator Countdown(int seconds)
	{
		for (int i = seconds; i > 0; i--)
		{
			countdown.text = i.ToString();
			yield return new WaitForSeconds(1f);
		}
	}

	public void RoundStart()
	{
		StopAllCoroutines();
		gameObject.SetActive(false);
	}
}
