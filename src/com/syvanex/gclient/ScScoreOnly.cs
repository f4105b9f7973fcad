/*
 * Carries a role id and score; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScScoreOnly : gnet.Protocol
	{
		public int roleid;
		public int score;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
