/*
 * Plain record of a role name with id and value ints.
 */
namespace com.syvanex.shop
{
	public class LotteryHistoryInfo
	{
		public string rolename;
		public int id;
		public int value;
	}
}
