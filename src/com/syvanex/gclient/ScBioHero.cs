/*
 * Holds the int list heros; Process hands the whole message to ClientManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScBioHero : gnet.Protocol
	{
		public List<int> heros;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
