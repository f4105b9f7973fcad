/*
 * A gnet.Protocol message with one result integer; Process forwards it to FightManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScDoubleReward : gnet.Protocol
	{
		public int result;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
