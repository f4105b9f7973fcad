/*
 * Gold, money and diamond ints; Process calls UserManager.SynAccount, not Response.
 */
namespace com.syvanex.user
{
	public class ScAcountSync : gnet.Protocol
	{
		public int gold;
		public int money;
		public int diamond;

		public override void Process()
		{
			UserManager.SynAccount(this);
		}
	}
}
