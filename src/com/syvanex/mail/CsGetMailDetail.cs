/*
 * Constructor-built message carrying the id of one mail.
 */
namespace com.syvanex.mail
{
	public class CsGetMailDetail : gnet.Protocol
	{
		public int mailid;

		public CsGetMailDetail(int mailid)
		{
			this.mailid = mailid;
		}
	}
}
