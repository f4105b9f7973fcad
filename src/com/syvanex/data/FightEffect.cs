/*
 * Serializable row mapping an effect id to its res string; FightEffectMgr lists rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class FightEffect
	{
		public int id;
		public string res;
	}

	[Serializable]
	public class FightEffectMgr
	{
		public List<FightEffect> FightEffect;
	}
}
