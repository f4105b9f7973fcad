/*
 * Fight statistics, all ints except the float killrate; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScFightStat : gnet.Protocol
	{
		public int killnum;
		public int headshots;
		public float killrate;
		public int ranknum;
		public int roomnum;
		public int weekkill;
		public int rankwin;
		public int rankpoint;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
