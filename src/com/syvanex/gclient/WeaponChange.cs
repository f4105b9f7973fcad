/*
 * Built through its constructor with role id, weapon position and bullet count; Process forwards
 * the same three values to ClientManager.WeaponChange.
 */
namespace com.syvanex.gclient
{
	public class WeaponChange : gnet.Protocol
	{
		public int roleid;
		public int weaponpos;
		public int bulletnum;

		public WeaponChange(int roleid, int weaponpos, int bulletnum)
		{
			this.roleid = roleid;
			this.weaponpos = weaponpos;
			this.bulletnum = bulletnum;
		}

		public override void Process()
		{
			ClientManager.WeaponChange(roleid, weaponpos, bulletnum);
		}
	}
}
