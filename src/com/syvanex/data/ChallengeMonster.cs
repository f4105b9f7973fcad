/*
 * Serializable monster row sharing BioProperty's attack and audio field names plus actor_scale,
 * with atkRate and range held as double; ChallengeMonsterMgr lists every row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class ChallengeMonster
	{
		public int id;
		public float actor_scale;
		public double atkRate;
		public float atkSpeed;
		public double range;
		public float fanAngle;
		public int takeAudio;
		public int bodyAudio;
		public int fireAudio;
		public int deadAudio;
		public float runSpeed;
	}

	[Serializable]
	public class ChallengeMonsterMgr
	{
		public List<ChallengeMonster> ChallengeMonster;
	}
}
