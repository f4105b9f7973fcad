/*
 * Has no fields; Process only passes the message to MailManager.Response.
 */
namespace com.syvanex.mail
{
	public class ScSyncMailBoxStatus : gnet.Protocol
	{
		public override void Process()
		{
			MailManager.Response(this);
		}
	}
}
