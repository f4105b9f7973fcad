using UnityEngine;

/// <summary>
/// Screen hit effects, one per kind (blood or bump, body or head): Attach shows that kind,
/// turned to the hit's angle, for a moment.
/// </summary>
public class HitEffectHolder : MonoBehaviour
{
	public GameObject[] effects;
	public float duration = 0.5f;

	public void Attach(int efx, float angle)
	{
		if (efx < 0 || efx >= effects.Length)
		{
			return;
		}
		GameObject effect = effects[efx];
		effect.transform.localEulerAngles = new Vector3(0, 0, angle);
		effect.SetActive(true);
		CancelInvoke("HideAll");
		Invoke("HideAll", duration);
	}

	void HideAll()
	{
		foreach (GameObject effect in effects)
		{
			effect.SetActive(false);
		}
	}
}
