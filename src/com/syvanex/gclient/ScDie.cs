/*
 * Carries one role id; Process forwards it to ClientManager.Die.
 */
namespace com.syvanex.gclient
{
	public class ScDie : gnet.Protocol
	{
		public int roleid;

		public override void Process()
		{
			ClientManager.Die(roleid);
		}
	}
}
