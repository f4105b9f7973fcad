/*
 * Spawns a floating damage number at a world point and lifts it straight up over one second before
 * removing it. Show clones the cached Text3D prototype through Spawner and hands the value and
 * headshot flag to Play, which starts the Float coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The damage number that floats up from a hit monster in PvE (a headshot's in another colour).
/// </summary>
public class AText3D : MonoBehaviour
{
	public const float Life = 1f;
	public const float Rise = 1f;

	public int value { get; private set; }
	public bool headshot { get; private set; }

	public static void Show(int value, Vector3 pos, bool headshot)
	{
		GameObject prototype = ACache.GetPrototype("Text3D");
		if (prototype == null) return;
		GameObject go = Spawner.Create(prototype, pos, Quaternion.identity);
		AText3D text3d = go.GetComponent<AText3D>();
		if (text3d != null) text3d.Play(value, headshot);
	}

	public void Play(int value, bool headshot)
	{
		this.value = value;
		this.headshot = headshot;
		StartCoroutine(Float());
	}

	private IEnumerator Float()
	{
		Vector3 from = transform.position;
		float elapse = 0f;
		while (elapse < Life)
		{
			// The number rises in step with elapsed time: 0.5 s into the 1 s life it sits 0.5
			// units above where it spawned.
			transform.position = from + Vector3.up * Rise * elapse / Life;
			yield return 0;
			elapse += Time.deltaTime;
		}
		Spawner.Destroy(gameObject);
	}
}
