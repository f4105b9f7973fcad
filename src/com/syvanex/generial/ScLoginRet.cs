/*
 * Carries a retcode; Process hands the message to RoomServer.Instance.OnLoginRet.
 */
namespace com.syvanex.generial
{
	public class ScLoginRet : gnet.Protocol
	{
		public int retcode;

		public override void Process()
		{
			RoomServer.Instance.OnLoginRet(this);
		}
	}
}
