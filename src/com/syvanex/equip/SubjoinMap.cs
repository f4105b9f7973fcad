/*
 * SubjoinMap wraps one integer-to-integer subjoins dictionary, shaped like the field in the data
 * Subjoin entry.
 */
using System.Collections.Generic;

namespace com.syvanex.equip
{
	public class SubjoinMap
	{
		public Dictionary<int, int> subjoins;
	}
}
