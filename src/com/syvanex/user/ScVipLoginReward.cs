/*
 * Carries gem, honor and research-point amounts, which the constructor stores as given; Process
 * passes the message to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScVipLoginReward : gnet.Protocol
	{
		public int addgem;
		public int addhonor;
		public int researchpoint;

		public ScVipLoginReward(int addgem, int addhonor, int researchpoint)
		{
			this.addgem = addgem;
			this.addhonor = addhonor;
			this.researchpoint = researchpoint;
		}

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
