/*
 * Request holding season and rank ints, set in that order by the constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueRecordDetail : gnet.Protocol
	{
		public int season;
		public int rank;

		public CsLeagueRecordDetail(int season, int rank)
		{
			this.season = season;
			this.rank = rank;
		}
	}
}
