/*
 * Plain record of six ints describing one cash item, with no behaviour.
 */
namespace com.syvanex.shop
{
	public class CashItem
	{
		public int itemid;
		public int gold;
		public int giftgold;
		public int hot;
		public int needrmb;
		public int firstdouble;
	}
}
