/*
 * Carries a server time; Process forwards it to RoomServer.Instance.OnPingRet.
 */
namespace com.syvanex.generial
{
	public class ScPingRet : gnet.Protocol
	{
		public long servertime;

		public override void Process()
		{
			RoomServer.Instance.OnPingRet(servertime);
		}
	}
}
