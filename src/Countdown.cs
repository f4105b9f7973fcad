/*
 * Counts a UILabel down in whole seconds. Reset sets and shows the start value, and StartJob
 * restarts the coroutine, which takes one off per second and stops after showing zero.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Label counting whole seconds down to zero once started.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class Countdown : MonoBehaviour
{
	public int time;

	public string text
	{
		set { GetComponent<UILabel>().text = value; }
	}

	public void Reset(int seconds)
	{
		time = seconds;
		text = time.ToString();
	}

	public void StartJob()
	{
		StopJob();
		StartCoroutine(Run());
	}

	public void StopJob()
	{
		StopAllCoroutines();
	}

	IEnumerator Run()
	{
		while (true)
		{
			text = time.ToString();
			if (time <= 0)
			{
				yield break;
			}
			yield return new WaitForSeconds(1);
			time--;
		}
	}
}
