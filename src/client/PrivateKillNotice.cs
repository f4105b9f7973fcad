/*
 * Kill notice built from the local player's kill, carrying a Type plus combo and score counts. The
 * constructor is private, so notices are made through FromMyKill, which derives the type from the
 * kill, or From, which takes the type directly.
 */
using System;

namespace client
{
	public struct PrivateKillNotice
	{
		private PrivateKillNotice(int combokill, int score, int comboscore)
		{
			this.killtype = PrivateKillNotice.Type.Normal;
			this.combokill = combokill;
			this.score = score;
			this.comboscore = comboscore;
		}

		/// <summary>
		/// Starts as Normal, becomes SuperGod when combokill exceeds 7, and becomes HeadShot when
		/// killtype is 2. The killtype check runs last, so a headshot on combo 9 gives HeadShot,
		/// not SuperGod.
		/// </summary>
		public static PrivateKillNotice FromMyKill(int killtype, int combokill, int score, int comboscore)
		{
			PrivateKillNotice result = new PrivateKillNotice(combokill, score, comboscore);
			if (combokill > 7)
			{
				result.killtype = PrivateKillNotice.Type.SuperGod;
			}
			if (killtype == 2)
			{
				result.killtype = PrivateKillNotice.Type.HeadShot;
			}
			return result;
		}

		public static PrivateKillNotice From(PrivateKillNotice.Type type)
		{
			// Notices typed directly get a combokill and score of 0 and a comboscore of 1.
			return new PrivateKillNotice(0, 0, 1)
			{
				killtype = type
			};
		}

		public PrivateKillNotice.Type killtype;

		public int combokill;

		public int score;

		public int comboscore;

		public enum Type
		{
			Normal,
			FirstBlood,
			Blow,
			SuperGod,
			KillMatrix,
			HeadShot,
			Infection,
			Shield,
			Melee,
			Hunter,
			KillHunter,
			PVE_HeadShot,
			PVE_KillBoss
		}
	}
}
