/*
 * Carries a LineItemData list that stays null until assigned; Process forwards to FightManager.
 */
using System.Collections.Generic;

namespace com.syvanex.room
{
	public class ScLineInfo : gnet.Protocol
	{
		public List<LineItemData> lines;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
