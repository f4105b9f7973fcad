/*
 * Carries one monster id; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScMonsterHide : gnet.Protocol
	{
		public int monsterid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
