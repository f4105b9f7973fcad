/*
 * Holds quat, pos and speed; the empty constructor lets OctetsStream build an instance normally
 * before filling its fields.
 */
using com.syvanex.gclient;
using com.syvinex.math;

namespace com.syvanex.protocol
{
	public class RoleSyncStatus
	{
		public Vec4 quat;
		public Vec3 pos;
		public Vec3 speed;

		public RoleSyncStatus() { }

		public RoleSyncStatus(Vec4 quat, Vec3 pos, Vec3 speed)
		{
			this.quat = quat;
			this.pos = pos;
			this.speed = speed;
		}
	}
}
