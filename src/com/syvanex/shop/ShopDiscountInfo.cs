/*
 * Plain record of shop item id, discount and needvip ints.
 */
namespace com.syvanex.shop
{
	public class ShopDiscountInfo
	{
		public int shopitemid;
		public int discount;
		public int needvip;
	}
}
