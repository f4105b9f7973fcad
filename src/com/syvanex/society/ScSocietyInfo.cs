/*
 * A hasjoin int, a nested ScThirdpartySocietyInfo held as a plain field, and a list of online
 * roles; forwarded to SocietyManager.
 */
using System.Collections.Generic;

namespace com.syvanex.society
{
	public class ScSocietyInfo : gnet.Protocol
	{
		public int hasjoin;
		public ScThirdpartySocietyInfo info;
		public List<OnlineChatRoleInfo> onlineroles;

		public override void Process()
		{
			SocietyManager.Response(this);
		}
	}
}
