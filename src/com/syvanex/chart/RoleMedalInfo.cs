/*
 * One chart row: a role, its position and three medal counts.
 */
namespace com.syvanex.chart
{
	public class RoleMedalInfo
	{
		public int roleid;
		public string name;
		public int position;
		public int goldmedal;
		public int silvermedal;
		public int bronzemedal;
	}
}
