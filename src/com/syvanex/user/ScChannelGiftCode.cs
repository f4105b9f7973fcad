/*
 * Result and card id; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScChannelGiftCode : gnet.Protocol
	{
		public int result;
		public int cardid;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
