/*
 * Carries dead id, killer id, weapon id, kill type and combo count; Process forwards them in that
 * order to ClientManager.Kill.
 */
namespace com.syvanex.gclient
{
	public class ScKill : gnet.Protocol
	{
		public int deadid;
		public int killerid;
		public int weaponid;
		public int killtype;
		public int combokill;

		public override void Process()
		{
			ClientManager.Kill(deadid, killerid, weaponid, killtype, combokill);
		}
	}
}
