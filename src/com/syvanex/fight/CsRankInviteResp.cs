/*
 * A gnet.Protocol message carrying an integer accept value and a roleid, both set by its
 * constructor.
 */
namespace com.syvanex.fight
{
	public class CsRankInviteResp : gnet.Protocol
	{
		public int accept;
		public int roleid;

		public CsRankInviteResp(int accept, int roleid)
		{
			this.accept = accept;
			this.roleid = roleid;
		}
	}
}
