/*
 * Carries role id, protect value and attackid; Process hands the message to
 * ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioProtectLayer : gnet.Protocol
	{
		public int roleid;
		public int protect;
		public int attackid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
