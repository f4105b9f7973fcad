/*
 * Wraps one BornData; Process passes it unchanged to ClientManager.Born.
 */
namespace com.syvanex.gclient
{
	public class ScBorn : gnet.Protocol
	{
		public BornData born;

		public override void Process()
		{
			ClientManager.Born(born);
		}
	}
}
