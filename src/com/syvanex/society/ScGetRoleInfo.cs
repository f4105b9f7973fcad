using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScGetRoleInfo : gnet.Protocol
	{
		public int roleid;
		public string name;
		public int rank;
		public int vipstatus;
		public int iconid;
		public Dictionary<int, int> medals;
		public string teamname;
		public int ranknum;
		public int rankwin;
		public int rankpoint;
		public int killnum;
		public int headshots;
		public float killrate;

		public override void Process()
		{
			ViewManager.Response(this);
		}
	}
}
