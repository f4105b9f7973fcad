/*
 * Full profile of one role: identity, medals, ranking and kill stats, two SubjoinMap setups and an
 * Equip list; Process forwards it to ViewManager.Response, not UserManager.
 */
using System.Collections.Generic;
using com.syvanex.equip;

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
		public int defaultpolice;
		public SubjoinMap policesubjoin;
		public int defaultterrist;
		public SubjoinMap terristsubjoin;
		public List<Equip> equip;

		public override void Process()
		{
			ViewManager.Response(this);
		}
	}
}
