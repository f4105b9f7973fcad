/*
 * Carries one appointroleid; Process forwards to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueAppoint : gnet.Protocol
	{
		public int appointroleid;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
