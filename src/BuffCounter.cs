using System.Collections.Generic;
using client;
using com.syvanex.data;
using com.syvanex.equip;

/// <summary>
/// Adds up a role's bonuses: the PvE props bought for the battle (CurrentRoom's buffs) and the
/// hero's subjoins (parts worn on the actor) for the side it plays.
/// </summary>
public static class BuffCounter
{
	public class SubjoinGain
	{
		public int takeinAcc;
		public int reloadAcc;
		public float speedAcc;
	}

	private static IEnumerable<InitialProp> PvEBuffs(int roleid)
	{
		List<int> buffs = CurrentRoom.instance.GetBuff(roleid);
		if (buffs == null) yield break;
		foreach (int id in buffs)
		{
			InitialProp prop = GameData.instance.GetInitialProp(id);
			if (prop != null) yield return prop;
		}
	}

	public static int GainPvEGunBuff(int roleid)
	{
		int gain = 0;
		foreach (InitialProp prop in PvEBuffs(roleid)) gain += prop.reloadAcc;
		return gain;
	}

	public static float GainPvESpeedBuff(int roleid)
	{
		float gain = 0f;
		foreach (InitialProp prop in PvEBuffs(roleid)) gain += prop.speedAcc;
		return gain;
	}

	/// <summary>
	/// Only the hero's own subjoins are known on this client: those of its role info for its side.
	/// </summary>
	public static SubjoinMap GetSubjoinMap(int roleid, int actorid)
	{
		if (!DataPool.IsHero(roleid) || ViewManager.RoleInfo == null) return null;
		var info = ViewManager.RoleInfo;
		return DataPool.HeroSide == 2 ? info.terristsubjoin : info.policesubjoin;
	}

	public static float GainSubjoinSpeed(SubjoinMap sm)
	{
		return Gain(sm).speedAcc;
	}

	public static SubjoinGain GainSubjoinGunBuff(int roleid, int actorid)
	{
		return Gain(GetSubjoinMap(roleid, actorid));
	}

	private static SubjoinGain Gain(SubjoinMap sm)
	{
		var gain = new SubjoinGain();
		if (sm == null || sm.subjoins == null) return gain;
		foreach (KeyValuePair<int, int> kv in sm.subjoins)
		{
			Subjoin sub = GameData.instance.GetSubjoin(kv.Value);
			if (sub == null) continue;
			gain.takeinAcc += sub.takeinAcc;
			gain.reloadAcc += sub.reloadAcc;
			gain.speedAcc += sub.speedAcc;
		}
		return gain;
	}
}
