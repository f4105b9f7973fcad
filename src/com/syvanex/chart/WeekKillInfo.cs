/*
 * One chart row giving a role's position and killnum count.
 */
namespace com.syvanex.chart
{
	public class WeekKillInfo
	{
		public int roleid;
		public string name;
		public int position;
		public int killnum;
	}
}
