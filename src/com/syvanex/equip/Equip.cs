/*
 * Equip holds a single integer-to-integer dictionary named equipmap and has no behaviour of its
 * own.
 */
using System.Collections.Generic;

namespace com.syvanex.equip
{
	public class Equip
	{
		public Dictionary<int, int> equipmap;
	}
}
