/*
 * Carries a money amount; Process forwards it to ClientManager.MyMoney.
 */
namespace com.syvanex.gclient
{
	public class ScMyMoney : gnet.Protocol
	{
		public int money;

		public override void Process()
		{
			ClientManager.MyMoney(money);
		}
	}
}
