/*
 * Request holding one role id, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsGetRoleInfo : gnet.Protocol
	{
		public int roleid;

		public CsGetRoleInfo(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
