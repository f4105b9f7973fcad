namespace com.syvanex.mail
{
	public class MailSummuryInfo
	{
		public int mailid;
		public string title;
		public string sender;
	}
}
