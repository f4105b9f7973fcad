using System.Collections.Generic;

/// <summary>
/// Keeps the deaths of native monsters (those chasing the hero, whose death only this client
/// saw) for the current wave, each monster once.
/// </summary>
public static class PVEGuard
{
	public class Death
	{
		public int monsterid;
		public int targetid;
		public int killerid;
	}

	static readonly Dictionary<int, Death> deaths = new Dictionary<int, Death>();

	public static IEnumerable<Death> Deaths { get { return deaths.Values; } }

	public static void Send(Warrior monster, MonsterState state, Warrior target, Warrior killer)
	{
		if (monster == null || deaths.ContainsKey(monster.roleid)) return;
		deaths.Add(monster.roleid, new Death
		{
			monsterid = monster.roleid,
			targetid = target != null ? target.roleid : -1,
			killerid = killer != null ? killer.roleid : -1,
		});
	}

	public static void RoundClear()
	{
		deaths.Clear();
	}

	public static void Clear()
	{
		deaths.Clear();
	}
}
