/*
 * A gnet.Protocol message carrying a roleid and a skillid, both set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsBioUseSkill : gnet.Protocol
	{
		public int roleid;
		public int skillid;

		public CsBioUseSkill(int roleid, int skillid)
		{
			this.roleid = roleid;
			this.skillid = skillid;
		}
	}
}
