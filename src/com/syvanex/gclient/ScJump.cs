/*
 * Carries role id, position and speed; Process converts both vectors with toVector3 before calling
 * ClientManager.Jump.
 */
namespace com.syvanex.gclient
{
	public class ScJump : gnet.Protocol
	{
		public int roleid;
		public Vec3 pos;
		public Vec3 speed;

		public override void Process()
		{
			ClientManager.Jump(roleid, pos.toVector3(), speed.toVector3());
		}
	}
}
