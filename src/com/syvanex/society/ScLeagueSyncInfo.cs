/*
 * Carries a LeagueMemberInfo list; Process forwards it to MatchManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueSyncInfo : gnet.Protocol
	{
		public List<LeagueMemberInfo> members;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
