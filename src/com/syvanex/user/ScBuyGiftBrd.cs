/*
 * Gift id and role name; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScBuyGiftBrd : gnet.Protocol
	{
		public int giftid;
		public string rolename;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
