/*
 * Plain record pairing the ids and names of team A and team B with an int starttime.
 */
namespace com.syvanex.society
{
	public class LeagueMatchPairInfo
	{
		public int teamaid;
		public string teama;
		public int teambid;
		public string teamb;
		public int starttime;
	}
}
