/*
 * Serializable daily task row with display text, a times count, five reward amounts and window,
 * form and dialog names; DailyTaskMgr lists every row.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class DailyTask
	{
		public int id;
		public string name;
		public string description;
		public string icon;
		public int times;
		public int gemReward;
		public int honorReward;
		public int goldReward;
		public int expReward;
		public int pointReward;
		public string window;
		public string form;
		public string dialog;
	}

	[Serializable]
	public class DailyTaskMgr
	{
		public List<DailyTask> DailyTask;
	}
}
