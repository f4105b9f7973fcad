using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A body left lying where a role died, falling backward (dir 0) or forward (dir 1). One body per
/// role: it goes when the role is reborn (Remove) or the round is cleared (Clear).
/// </summary>
public class LieDown : MonoBehaviour
{
	public float lifeTime = 10f;

	private static readonly Dictionary<int, LieDown> bodies = new Dictionary<int, LieDown>();

	private int roleid;

	public void Play(int roleid, int dir, int killtype, Vector3 pos)
	{
		Remove(roleid);
		this.roleid = roleid;
		bodies[roleid] = this;
		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Play(dir == 0 ? "DieBack" : "DieFront");
		}
		CancelInvoke("Recycle");
		Invoke("Recycle", lifeTime);
	}

	void Recycle()
	{
		if (bodies.ContainsKey(roleid) && bodies[roleid] == this) bodies.Remove(roleid);
		Spawner.Destroy(gameObject);
	}

	public static void Remove(int roleid)
	{
		LieDown body;
		if (bodies.TryGetValue(roleid, out body))
		{
			bodies.Remove(roleid);
			if (body != null)
			{
				body.CancelInvoke("Recycle");
				Spawner.Destroy(body.gameObject);
			}
		}
	}

	public static void Clear()
	{
		foreach (LieDown body in new List<LieDown>(bodies.Values))
		{
			if (body != null)
			{
				body.CancelInvoke("Recycle");
				Spawner.Destroy(body.gameObject);
			}
		}
		bodies.Clear();
	}
}
