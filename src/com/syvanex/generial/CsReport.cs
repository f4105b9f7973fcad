/*
 * Constructor-built message with reason, criminalid, an extinfo string and room id; OctetsStream
 * writes a null extinfo as an empty string.
 */
namespace com.syvanex.generial
{
	public class CsReport : gnet.Protocol
	{
		public int reason;
		public int criminalid;
		public string extinfo;
		public int roomid;

		public CsReport(int reason, int criminalid, string extinfo, int roomid)
		{
			this.reason = reason;
			this.criminalid = criminalid;
			this.extinfo = extinfo;
			this.roomid = roomid;
		}
	}
}
