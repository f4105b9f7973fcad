using UnityEngine;

/// <summary>
/// Fades a warrior's renderers toward an alpha while an invisibility prop lasts (until
/// destTime), then back. The hero sees himself half faded; others fade out completely.
/// </summary>
public class InvisableEffect : MonoBehaviour
{
	public float alphaLerp = 1f;
	public float destTime;

	private float from;
	private float to = 1f;
	private Warrior warrior;

	public void Init(float from, float to)
	{
		this.from = from;
		this.to = to;
	}

	public void Attach(Warrior warrior)
	{
		this.warrior = warrior;
	}

	public void Update()
	{
		if (warrior == null) return;
		bool active = Time.time < destTime;
		float target = active ? from : to;
		alphaLerp = Mathf.MoveTowards(alphaLerp, target, Time.deltaTime * 2f);
		foreach (Renderer r in warrior.renders)
		{
			if (r != null && r.material != null)
			{
				Color c = r.material.color;
				c.a = alphaLerp;
				r.material.color = c;
			}
		}
	}
}
