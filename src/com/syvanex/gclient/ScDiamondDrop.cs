/*
 * Describes a diamond drop; Process converts the position with toVector3 and passes all six
 * fields, in declared order, to ClientManager.DiamondDrop.
 */
namespace com.syvanex.gclient
{
	public class ScDiamondDrop : gnet.Protocol
	{
		public int dropid;
		public int diamond;
		public Vec3 pos;
		public int killerid;
		public int killerside;
		public int timeout;

		public override void Process()
		{
			ClientManager.DiamondDrop(dropid, diamond, pos.toVector3(), killerid, killerside, timeout);
		}
	}
}
