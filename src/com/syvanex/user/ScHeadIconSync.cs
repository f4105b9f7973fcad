/*
 * Carries an int list of icons; Process forwards to UserManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.user
{
	public class ScHeadIconSync : gnet.Protocol
	{
		public List<int> icons;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
