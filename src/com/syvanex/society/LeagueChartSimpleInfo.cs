/*
 * Plain record of an id, a name, a captain string, and point and streak ints.
 */
namespace com.syvanex.society
{
	public class LeagueChartSimpleInfo
	{
		public int id;
		public string name;
		public string captain;
		public int point;
		public int streak;
	}
}
