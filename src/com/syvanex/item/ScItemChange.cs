/*
 * Carries a list of changed items and a code; Process hands the message to DepotManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.item
{
	public class ScItemChange : gnet.Protocol
	{
		public List<Item> items;
		public int code;

		public override void Process()
		{
			DepotManager.Response(this);
		}
	}
}
