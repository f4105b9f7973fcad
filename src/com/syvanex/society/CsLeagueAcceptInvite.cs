/*
 * Request holding type, ret and inviter id ints, set in that order by the constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueAcceptInvite : gnet.Protocol
	{
		public int type;
		public int ret;
		public int inviterid;

		public CsLeagueAcceptInvite(int type, int ret, int inviterid)
		{
			this.type = type;
			this.ret = ret;
			this.inviterid = inviterid;
		}
	}
}
