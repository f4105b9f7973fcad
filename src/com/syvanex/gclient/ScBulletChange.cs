/*
 * Carries role id and bullet type; Process forwards both to ClientManager.BulletChange.
 */
namespace com.syvanex.gclient
{
	public class ScBulletChange : gnet.Protocol
	{
		public int roleid;
		public int bullettype;

		public override void Process()
		{
			ClientManager.BulletChange(roleid, bullettype);
		}
	}
}
