/*
 * Data record of one attachment with its type, id and count.
 */
namespace com.syvanex.mail
{
	public class MailAttachInfo
	{
		public int attachtype;
		public int attachid;
		public int num;
	}
}
