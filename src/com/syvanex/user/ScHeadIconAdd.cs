/*
 * One icon id; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScHeadIconAdd : gnet.Protocol
	{
		public int iconid;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
