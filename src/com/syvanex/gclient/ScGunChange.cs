/*
 * Carries a role's weapon position, gun id and the inclip, reserve and reservefull counts; Process
 * forwards all six to ClientManager.GunChange.
 */
namespace com.syvanex.gclient
{
	public class ScGunChange : gnet.Protocol
	{
		public int roleid;
		public int weaponpos;
		public int gunid;
		public int inclip;
		public int reserve;
		public int reservefull;

		public override void Process()
		{
			ClientManager.GunChange(roleid, weaponpos, gunid, inclip, reserve, reservefull);
		}
	}
}
