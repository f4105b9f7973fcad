/*
 * A gnet.Protocol message carrying a list of Equip and two actor dictionaries, one with long
 * values and one with integer values; Process forwards the whole message to EquipManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.equip
{
	public class ScEquipInfo : gnet.Protocol
	{
		public List<Equip> equips;
		public Dictionary<int, long> actors;
		public Dictionary<int, int> sideactors;

		public override void Process()
		{
			EquipManager.Response(this);
		}
	}
}
