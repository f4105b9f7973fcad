/*
 * Plain record of a role id and a name with four more ints.
 */
namespace com.syvanex.society
{
	public class OnlineChatRoleInfo
	{
		public int roleid;
		public string name;
		public int viplevel;
		public int rank;
		public int icon;
		public int monthcard;
	}
}
