/*
 * Data record pairing an actor id with a SubjoinMap.
 */
using com.syvanex.equip;

namespace com.syvanex.item
{
	public class SubjoinInfo
	{
		public int actorid;
		public SubjoinMap subjoinmap;
	}
}
