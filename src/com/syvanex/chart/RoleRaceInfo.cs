/*
 * One chart row giving a role's position and weekpoint value.
 */
namespace com.syvanex.chart
{
	public class RoleRaceInfo
	{
		public int roleid;
		public string name;
		public int position;
		public int weekpoint;
	}
}
