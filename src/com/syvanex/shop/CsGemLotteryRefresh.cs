/*
 * Request holding one pay int, set by its only constructor.
 */
namespace com.syvanex.shop
{
	public class CsGemLotteryRefresh : gnet.Protocol
	{
		public int pay;

		public CsGemLotteryRefresh(int pay)
		{
			this.pay = pay;
		}
	}
}
