/*
 * Carries a vip value; Process forwards it to ClientManager.VIPStatus.
 */
namespace com.syvanex.gclient
{
	public class ScVIPStatus : gnet.Protocol
	{
		public int vip;

		public override void Process()
		{
			ClientManager.VIPStatus(vip);
		}
	}
}
