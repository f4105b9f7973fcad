/*
 * Carries a result code; Process hands the message to MailManager.Response.
 */
namespace com.syvanex.mail
{
	public class ScGetMailAttach : gnet.Protocol
	{
		public int result;

		public override void Process()
		{
			MailManager.Response(this);
		}
	}
}
