/*
 * Pairs an item id with a pos value.
 */
using com.syvanex.data;

namespace client
{
	public struct ItemPick
	{
		public ItemPick(int id, int pos)
		{
			this.id = id;
			this.pos = pos;
		}

		public int id;

		public int pos;
	}
}
