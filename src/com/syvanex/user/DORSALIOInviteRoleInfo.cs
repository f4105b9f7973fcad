/*
 * Plain record of a role id and a name.
 */
namespace com.syvanex.user
{
	public class DORSALIOInviteRoleInfo
	{
		public int roleid;
		public string name;
	}
}
