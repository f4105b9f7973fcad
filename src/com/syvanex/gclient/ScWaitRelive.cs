/*
 * Carries a wait time; Process forwards it to ClientManager.WaitRelive.
 */
namespace com.syvanex.gclient
{
	public class ScWaitRelive : gnet.Protocol
	{
		public int waittime;

		public override void Process()
		{
			ClientManager.WaitRelive(waittime);
		}
	}
}
