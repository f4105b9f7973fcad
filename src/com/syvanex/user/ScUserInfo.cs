/*
 * Pairs a role id with its Property; Process hands the message to UserManager.SynUserInfo.
 */
namespace com.syvanex.user
{
	public class ScUserInfo : gnet.Protocol
	{
		public int roleid;
		public Property property;

		public override void Process()
		{
			UserManager.SynUserInfo(this);
		}
	}
}
