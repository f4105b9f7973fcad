/*
 * One chart row giving a role's position and times count.
 */
namespace com.syvanex.chart
{
	public class RoleResearchInfo
	{
		public int roleid;
		public string name;
		public int position;
		public int times;
	}
}
