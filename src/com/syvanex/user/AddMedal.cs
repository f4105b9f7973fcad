/*
 * Carries one medal int; Process forwards to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class AddMedal : gnet.Protocol
	{
		public int medal;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
