/*
 * Carries monster id, targetid, realtargetid and a position; Process hands the message to
 * ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScMonsterTarget : gnet.Protocol
	{
		public int monsterid;
		public int targetid;
		public int realtargetid;
		public Vec3 pos;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
