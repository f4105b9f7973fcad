/*
 * Request holding type and times ints; the constructor takes them in that order.
 */
namespace com.syvanex.shop
{
	public class CsGacha : gnet.Protocol
	{
		public int type;
		public int times;

		public CsGacha(int type, int times)
		{
			this.type = type;
			this.times = times;
		}
	}
}
