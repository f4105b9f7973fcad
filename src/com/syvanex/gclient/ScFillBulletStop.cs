/*
 * Carries role id, weapon position and times; Process forwards all three to
 * ClientManager.FillBulletStop.
 */
namespace com.syvanex.gclient
{
	public class ScFillBulletStop : gnet.Protocol
	{
		public int roleid;
		public int weaponpos;
		public int times;

		public override void Process()
		{
			ClientManager.FillBulletStop(roleid, weaponpos, times);
		}
	}
}
