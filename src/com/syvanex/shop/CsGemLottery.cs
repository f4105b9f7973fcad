/*
 * Request with times first and type second, the reverse of CsGacha's argument order.
 */
namespace com.syvanex.shop
{
	public class CsGemLottery : gnet.Protocol
	{
		public int times;
		public int type;

		public CsGemLottery(int times, int type)
		{
			this.times = times;
			this.type = type;
		}
	}
}
