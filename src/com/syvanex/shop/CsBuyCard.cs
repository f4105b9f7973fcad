/*
 * Request holding one card id, assigned in the constructor.
 */
namespace com.syvanex.shop
{
	public class CsBuyCard : gnet.Protocol
	{
		public int cardid;

		public CsBuyCard(int cardid)
		{
			this.cardid = cardid;
		}
	}
}
