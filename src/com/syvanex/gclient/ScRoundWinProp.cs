/*
 * Holds an int list props; Process hands the message to ClientManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScRoundWinProp : gnet.Protocol
	{
		public List<int> props;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
