/*
 * Carries role id and remaining time; Process forwards both to ClientManager.AvoidDamage.
 */
namespace com.syvanex.gclient
{
	public class ScAvoidDamage : gnet.Protocol
	{
		public int roleid;
		public int remaintime;

		public override void Process()
		{
			ClientManager.AvoidDamage(roleid, remaintime);
		}
	}
}
