/*
 * No fields; Process calls UserManager.ErrorType instead of a Response overload.
 */
namespace com.syvanex.user
{
	public class ErrorType : gnet.Protocol
	{
		public override void Process()
		{
			UserManager.ErrorType(this);
		}
	}
}
