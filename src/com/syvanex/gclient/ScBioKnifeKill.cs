/*
 * Carries roleid and killedid; Process hands the whole message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioKnifeKill : gnet.Protocol
	{
		public int roleid;
		public int killedid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
