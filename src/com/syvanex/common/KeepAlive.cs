/*
 * Empty message whose Process forwards it to UserManager.KeepAlive.
 */
namespace com.syvanex.common
{
	public class KeepAlive : gnet.Protocol
	{
		public override void Process()
		{
			UserManager.KeepAlive(this);
		}
	}
}
