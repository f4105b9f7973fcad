/*
 * Request holding a single type int, set by the constructor.
 */
namespace com.syvanex.shop
{
	public class CsGemLotteryInfo : gnet.Protocol
	{
		public int type;

		public CsGemLotteryInfo(int type)
		{
			this.type = type;
		}
	}
}
