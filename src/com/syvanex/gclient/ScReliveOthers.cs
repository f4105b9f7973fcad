/*
 * Carries roleid and reliveid; Process hands the whole message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScReliveOthers : gnet.Protocol
	{
		public int roleid;
		public int reliveid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
