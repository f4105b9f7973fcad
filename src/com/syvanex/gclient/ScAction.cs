/*
 * Carries role id and action code; Process forwards both to ClientManager.Action.
 */
namespace com.syvanex.gclient
{
	public class ScAction : gnet.Protocol
	{
		public int roleid;
		public int action;

		public override void Process()
		{
			ClientManager.Action(roleid, action);
		}
	}
}
