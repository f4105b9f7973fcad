/*
 * Carries role id and ammo count; Process forwards both to ClientManager.AddAmmo.
 */
namespace com.syvanex.gclient
{
	public class ScAddAmmo : gnet.Protocol
	{
		public int roleid;
		public int num;

		public override void Process()
		{
			ClientManager.AddAmmo(roleid, num);
		}
	}
}
