/*
 * A gnet.Protocol message of monsterid, Vec3 pos and Vec4 rot. It has a constructor that fills
 * these fields and also overrides Process to forward itself to ClientManager.Response.
 */
using com.syvinex.math;

namespace com.syvanex.gclient
{
	public class MonsterPosSync : gnet.Protocol
	{
		public int monsterid;
		public Vec3 pos;
		public Vec4 rot;

		public MonsterPosSync(int monsterid, Vec3 pos, Vec4 rot)
		{
			this.monsterid = monsterid;
			this.pos = pos;
			this.rot = rot;
		}

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
