/*
 * Constructor-built message carrying the id of one mail.
 */
namespace com.syvanex.mail
{
	public class CsGetMailAttach : gnet.Protocol
	{
		public int mailid;

		public CsGetMailAttach(int mailid)
		{
			this.mailid = mailid;
		}
	}
}
