/*
 * Empty request with no fields beyond what gnet.Protocol provides.
 */
namespace com.syvanex.shop
{
	public class CsGemLotteryAdvance : gnet.Protocol
	{
	}
}
