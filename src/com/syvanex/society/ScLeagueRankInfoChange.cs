/*
 * Leftfightnum and point ints; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueRankInfoChange : gnet.Protocol
	{
		public int leftfightnum;
		public int point;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
