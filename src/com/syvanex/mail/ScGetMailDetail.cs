/*
 * Carries a mail id, content string and a list of MailAttachInfo; Process hands the message to
 * MailManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.mail
{
	public class ScGetMailDetail : gnet.Protocol
	{
		public int mailid;
		public string content;
		public List<MailAttachInfo> attachlist;

		public override void Process()
		{
			MailManager.Response(this);
		}
	}
}
