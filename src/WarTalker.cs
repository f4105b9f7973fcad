using System.Collections;
using UnityEngine;
using client;

/// <summary>
/// Shows who speaks in a voice message of the fight, with the quick chat text it stands for, for a
/// few seconds.
/// </summary>
public class WarTalker : MonoBehaviour
{
	public UILabel label;
	public float duration = 3f;

	private static WarTalker instance;

	public void Awake()
	{
		instance = this;
		label.text = string.Empty;
	}

	public void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public static void Voice(int roleId, string text)
	{
		if (instance == null)
			return;
		var player = DataPool.GetPlayerData(roleId);
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.Show((player != null ? player.name + ": " : string.Empty) + text));
	}

	private IEnumerator Show(string text)
	{
		label.text = text;
		yield return new WaitForSeconds(duration);
		label.text = string.Empty;
	}
}
