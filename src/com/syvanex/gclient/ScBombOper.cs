/*
 * Carries role id and operate code; Process forwards both to ClientManager.BombOper.
 */
namespace com.syvanex.gclient
{
	public class ScBombOper : gnet.Protocol
	{
		public int roleid;
		public int operate;

		public override void Process()
		{
			ClientManager.BombOper(roleid, operate);
		}
	}
}
