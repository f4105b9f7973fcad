/*
 * A gnet.Protocol message naming two roles, admireroleid and beadmireroleid, both set by its
 * constructor.
 */
namespace com.syvanex.gclient
{
	public class CsAdmire : gnet.Protocol
	{
		public int admireroleid;
		public int beadmireroleid;

		public CsAdmire(int admireroleid, int beadmireroleid)
		{
			this.admireroleid = admireroleid;
			this.beadmireroleid = beadmireroleid;
		}
	}
}
