/*
 * Single res int; Process forwards the object to MatchManager.Response.
 */
namespace com.syvanex.society
{
	public class ScLeagueCheckIn : gnet.Protocol
	{
		public int res;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
