using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;

/// <summary>
/// A role's death as seen by others: the model is hidden and the level lays a body down where it
/// stood, falling backwards or forwards from the killer. For the hero, the view sinks to the
/// ground instead.
/// </summary>
public class DeadAnimation : MonoBehaviour
{
	const float FallTime = 0.5f;

	private Warrior warrior;
	private Transform view;
	private Vector3 viewLocal;
	private bool playing;

	public void Awake()
	{
		warrior = GetComponent<Warrior>();
	}

	/// <summary>
	/// Puts the body prefab of every role into the cache before the battle, so the first death
	/// does not wait for a load.
	/// </summary>
	public static void Warmup()
	{
		if (CsRoleMgr.instance == null) return;
		var sources = new HashSet<string>();
		foreach (var role in CsRoleMgr.instance.roles.Values)
		{
			sources.Add(CsRoleMgr.DeadSource(role));
		}
		foreach (string source in sources)
		{
			ACache.GetPrototype(source);
		}
	}

	public void Play(int attacker, int killtype)
	{
		if (warrior == null) return;
		playing = true;
		Transform trans = warrior.trans;
		Warrior killer = ClientManager.GetPlayer(attacker);
		// The body falls away from the killer: shot from the front it falls on its back.
		bool front = killer == null || Vector3.Dot(trans.forward, killer.trans.position - trans.position) >= 0f;

		if (warrior.isUser)
		{
			view = trans.childCount > 0 ? trans.GetChild(0) : null;
			if (view != null)
			{
				viewLocal = view.localPosition;
				StartCoroutine(Sink());
			}
			return;
		}

		PlayerData data = DataPool.GetPlayerData(warrior.roleid);
		if (data != null && Level.Instance != null && !Level.Instance.disposed)
		{
			Level.Instance.PlayDeadAnimation(data, trans.position, trans.rotation, front, killtype);
		}
		warrior.SetVisible(false);
	}

	private System.Collections.IEnumerator Sink()
	{
		float elapse = 0f;
		Vector3 ground = viewLocal;
		ground.y = 0.3f;
		while (playing && elapse < FallTime)
		{
			elapse += Time.deltaTime;
			view.localPosition = Vector3.Lerp(viewLocal, ground, elapse / FallTime);
			yield return 0;
		}
	}

	public void Stop()
	{
		if (!playing) return;
		playing = false;
		StopAllCoroutines();
		if (view != null)
		{
			view.localPosition = viewLocal;
		}
		if (warrior != null && !warrior.isUser)
		{
			warrior.SetVisible(true);
		}
	}
}
