/*
 * Carries a role id, exp and star score; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioExp : gnet.Protocol
	{
		public int roleid;
		public int exp;
		public int starscore;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
