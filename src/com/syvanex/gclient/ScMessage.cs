/*
 * Carries a text id and a list of string arguments; Process hands the message to
 * ClientManager.Message.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScMessage : gnet.Protocol
	{
		public int textid;
		public List<string> args;

		public override void Process()
		{
			ClientManager.Message(this);
		}
	}
}
