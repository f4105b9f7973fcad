/*
 * Constructor-built message carrying only a role id, with no Process handler.
 */
namespace com.syvanex.gclient
{
	public class PlayerAnnounce : gnet.Protocol
	{
		public int roleid;

		public PlayerAnnounce(int roleid)
		{
			this.roleid = roleid;
		}
	}
}
