/*
 * Plain user record of ints, a long createtime and a medals map that stays null until assigned.
 */
using System.Collections.Generic;

namespace com.syvanex.user
{
	public class Property
	{
		public int roleid;
		public string name;
		public int rank;
		public int exp;
		public int iconid;
		public int monthcard;
		public int vipstatus;
		public int championiconlevel;
		public long createtime;
		public Dictionary<int, int> medals;
	}
}
