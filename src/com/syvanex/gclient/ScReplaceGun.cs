/*
 * Carries role id, gun id and ammoBuff; Process forwards all three to ClientManager.ReplaceGun.
 */
namespace com.syvanex.gclient
{
	public class ScReplaceGun : gnet.Protocol
	{
		public int roleid;
		public int gunid;
		public int ammoBuff;

		public override void Process()
		{
			ClientManager.ReplaceGun(roleid, gunid, ammoBuff);
		}
	}
}
