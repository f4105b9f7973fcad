/*
 * One chart row giving a role's position and rank value.
 */
namespace com.syvanex.chart
{
	public class RoleRankInfo
	{
		public int roleid;
		public string name;
		public int position;
		public int rank;
	}
}
