/*
 * Serializable row with gradeScore and gradeProg arrays per id; ChallengeModeMgr lists every row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class ChallengeMode
	{
		public int id;
		public int[] gradeScore;
		public int[] gradeProg;
	}

	[Serializable]
	public class ChallengeModeMgr
	{
		public List<ChallengeMode> ChallengeMode;
	}
}
