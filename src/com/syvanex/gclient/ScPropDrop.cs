/*
 * Carries drop id, prop id and position; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScPropDrop : gnet.Protocol
	{
		public int dropid;
		public int propid;
		public Vec3 pos;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
