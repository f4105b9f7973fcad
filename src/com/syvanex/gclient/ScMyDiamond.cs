/*
 * Carries a diamond amount; Process forwards it to ClientManager.MyDiamond.
 */
namespace com.syvanex.gclient
{
	public class ScMyDiamond : gnet.Protocol
	{
		public int diamond;

		public override void Process()
		{
			ClientManager.MyDiamond(diamond);
		}
	}
}
