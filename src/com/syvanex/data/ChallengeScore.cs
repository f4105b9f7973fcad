/*
 * Serializable score row with textid, isMedal, medalIcon and num; ChallengeScoreMgr lists every
 * row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class ChallengeScore
	{
		public int id;
		public int textid;
		public int isMedal;
		public string medalIcon;
		public int num;
	}

	[Serializable]
	public class ChallengeScoreMgr
	{
		public List<ChallengeScore> ChallengeScore;
	}
}
