/*
 * Carries lists of Item and SubjoinInfo; Process hands the message to DepotManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.item
{
	public class ScItemList : gnet.Protocol
	{
		public List<Item> items;
		public List<SubjoinInfo> subjoins;

		public override void Process()
		{
			DepotManager.Response(this);
		}
	}
}
