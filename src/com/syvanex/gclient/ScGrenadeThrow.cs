/*
 * Carries throw position and speed as Vec3; Process hands the whole unconverted message to
 * ClientManager.GrenadeThrow.
 */
namespace com.syvanex.gclient
{
	public class ScGrenadeThrow : gnet.Protocol
	{
		public int roleid;
		public int grenadeid;
		public int serial;
		public Vec3 pos;
		public Vec3 speed;

		public override void Process()
		{
			ClientManager.GrenadeThrow(this);
		}
	}
}
