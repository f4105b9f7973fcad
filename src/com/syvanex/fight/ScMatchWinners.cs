/*
 * A gnet.Protocol message with prize, a long prizetime and winners that maps integer keys to
 * com.syvanex.user Property; Process forwards it to FightManager.Response.
 */
using System.Collections.Generic;
using com.syvanex.user;

namespace com.syvanex.fight
{
	public class ScMatchWinners : gnet.Protocol
	{
		public int prize;
		public long prizetime;
		public Dictionary<int, Property> winners;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
