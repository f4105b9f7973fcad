/*
 * Describes a money drop; Process converts the position with toVector3 and passes all six fields,
 * in declared order, to ClientManager.MoneyDrop.
 */
namespace com.syvanex.gclient
{
	public class ScMoneyDrop : gnet.Protocol
	{
		public int dropid;
		public int money;
		public Vec3 pos;
		public int killerid;
		public int killerside;
		public int timeout;

		public override void Process()
		{
			ClientManager.MoneyDrop(dropid, money, pos.toVector3(), killerid, killerside, timeout);
		}
	}
}
