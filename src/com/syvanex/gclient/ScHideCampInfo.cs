/*
 * Carries role id and randid; Process hands the whole message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScHideCampInfo : gnet.Protocol
	{
		public int roleid;
		public int randid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
