/*
 * Carries admirer id, admired role id and count; Process passes the whole message to
 * ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScAdmire : gnet.Protocol
	{
		public int admireroleid;
		public int beadmireroleid;
		public int beadmirenum;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
