/*
 * Carries one role id; Process hands the whole message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioInfected : gnet.Protocol
	{
		public int roleid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
