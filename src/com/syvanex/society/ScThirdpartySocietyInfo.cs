/*
 * Society profile with counts, a long createtime and five int-to-string maps; Process goes to
 * ViewManager, while ScSocietyInfo also embeds this same type as a field.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScThirdpartySocietyInfo : gnet.Protocol
	{
		public int id;
		public string name;
		public string notice;
		public string ownername;
		public int level;
		public int membercount;
		public int capacity;
		public long createtime;
		public Dictionary<int, string> assistant;
		public Dictionary<int, string> secretary;
		public Dictionary<int, string> commander;
		public Dictionary<int, string> monitor;
		public Dictionary<int, string> diplomacy;
		public int icon;
		public int flag;

		public override void Process()
		{
			ViewManager.Response(this);
		}
	}
}
