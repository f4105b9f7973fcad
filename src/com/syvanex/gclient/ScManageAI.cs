/*
 * Carries role id and robot id; Process forwards both to ClientManager.ManageAI.
 */
namespace com.syvanex.gclient
{
	public class ScManageAI : gnet.Protocol
	{
		public int roleid;
		public int robotid;

		public override void Process()
		{
			ClientManager.ManageAI(roleid, robotid);
		}
	}
}
