/*
 * Constructor-built message with a name string, sex, police and terrist values and an inviter id,
 * set in that order.
 */
namespace com.syvanex.login
{
	public class CsCreateRole : gnet.Protocol
	{
		public string name;
		public int sex;
		public int police;
		public int terrist;
		public int inviterid;

		public CsCreateRole(string name, int sex, int police, int terrist, int inviterid)
		{
			this.name = name;
			this.sex = sex;
			this.police = police;
			this.terrist = terrist;
			this.inviterid = inviterid;
		}
	}
}
