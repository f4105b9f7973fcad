/*
 * Data record of an item with id, desttime, duration and subcount.
 */
namespace com.syvanex.item
{
	public class Item
	{
		public int id;
		public long desttime;
		public int duration;
		public int subcount;
	}
}
