/*
 * Carries one sex value; Process hands the message to UserManager.Response.
 */
namespace com.syvanex.user
{
	public class ScSetSex : gnet.Protocol
	{
		public int sex;

		public override void Process()
		{
			UserManager.Response(this);
		}
	}
}
