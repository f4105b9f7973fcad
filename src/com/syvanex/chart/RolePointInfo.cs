/*
 * One chart row giving a role's position and rankpoint value.
 */
namespace com.syvanex.chart
{
	public class RolePointInfo
	{
		public int roleid;
		public string name;
		public int position;
		public int rankpoint;
	}
}
