/*
 * Serializable skill row with cd, duration, two effect names and figures grouped by prefix, fog,
 * jump, rage and steel; BioSkillMgr lists every row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class BioSkill
	{
		public int id;
		public float cd;
		public float duration;
		public string modelEffect;
		public string uiEffect;
		public float fogSpeedMinus;
		public float fogDetect;
		public float jumpSpeedRate;
		public float rageHpMinus;
		public float rageSpeedPlus;
		public float rageCrickMinus;
		public float steelHpRate;
		public float steelAcRate;
		public float steelCrickMinus;
	}

	[Serializable]
	public class BioSkillMgr
	{
		public List<BioSkill> BioSkill;
	}
}
