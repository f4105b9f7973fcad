/*
 * Pairs a role id with one TargetDamage; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioAccDamage : gnet.Protocol
	{
		public int roleid;
		public TargetDamage damage;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
