/*
 * Four ints: current status, current season, history season count and stagetime; forwarded to
 * MatchManager.
 */
namespace com.syvanex.society
{
	public class ScLeagueStatus : gnet.Protocol
	{
		public int curstatus;
		public int curseason;
		public int historyseasonnum;
		public int stagetime;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
