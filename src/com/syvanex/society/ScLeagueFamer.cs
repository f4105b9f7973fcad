/*
 * Season number, final fight time, two win ints and a LinkedList of team records; Process forwards
 * all of them to MatchManager.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScLeagueFamer : gnet.Protocol
	{
		public int seasonnum;
		public int finalfighttime;
		public int firstwin;
		public int secondwin;
		public LinkedList<LeagueRecordInfo> teamrecords;

		public override void Process()
		{
			MatchManager.Response(this);
		}
	}
}
