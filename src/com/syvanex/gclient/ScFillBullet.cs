/*
 * Carries role id and weapon position; Process forwards both to ClientManager.FillBullet.
 */
namespace com.syvanex.gclient
{
	public class ScFillBullet : gnet.Protocol
	{
		public int roleid;
		public int weaponpos;

		public override void Process()
		{
			ClientManager.FillBullet(roleid, weaponpos);
		}
	}
}
