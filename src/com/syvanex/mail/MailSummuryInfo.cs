/*
 * Data record with mail id, type, title, sender, end time and attachment count.
 */
namespace com.syvanex.mail
{
	public class MailSummuryInfo
	{
		public int mailid;
		public int mailtype;
		public string title;
		public string sender;
		public long endtime;
		public int attachnum;
	}
}
