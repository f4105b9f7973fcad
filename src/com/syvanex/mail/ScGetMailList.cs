/*
 * Carries a list of MailSummuryInfo; Process hands the message to MailManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.mail
{
	public class ScGetMailList : gnet.Protocol
	{
		public List<MailSummuryInfo> maillist;

		public override void Process()
		{
			MailManager.Response(this);
		}
	}
}
