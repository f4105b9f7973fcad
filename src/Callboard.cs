using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short notices on top of the screen, one after another, each for a few seconds: Show takes a
/// text id of TextPool with its arguments, or the text itself.
/// </summary>
public class Callboard : MonoBehaviour
{
	public UILabel label;
	public float duration = 2f;

	private static Callboard instance;
	private static readonly Queue<string> notices = new Queue<string>();
	private bool showing;

	public void Awake()
	{
		instance = this;
		label.text = string.Empty;
		label.gameObject.SetActive(false);
	}

	public void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void OnEnable()
	{
		if (notices.Count > 0)
			StartCoroutine(ShowNotices());
	}

	public void OnDisable()
	{
		showing = false;
	}

	public static void Show(int textId, params object[] args)
	{
		Show(TextPool.Get(textId, args));
	}

	public static void Show(string text)
	{
		Debug.Log("Callboard: " + text);
		notices.Enqueue(text);
		if (instance != null && !instance.showing && instance.gameObject.activeInHierarchy)
			instance.StartCoroutine(instance.ShowNotices());
	}

	public static void Clear()
	{
		notices.Clear();
		if (instance != null)
		{
			instance.StopAllCoroutines();
			instance.showing = false;
			instance.label.text = string.Empty;
			instance.label.gameObject.SetActive(false);
		}
	}

	private IEnumerator ShowNotices()
	{
		showing = true;
		while (notices.Count > 0)
		{
			label.text = notices.Dequeue();
			label.gameObject.SetActive(true);
			yield return new WaitForSeconds(duration);
		}
		label.text = string.Empty;
		label.gameObject.SetActive(false);
		showing = false;
	}
}
