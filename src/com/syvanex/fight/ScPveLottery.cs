/*
 * A gnet.Protocol message with one result; Process forwards it to FightManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScPveLottery : gnet.Protocol
	{
		public int result;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
