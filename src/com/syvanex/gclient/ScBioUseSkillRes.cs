/*
 * Carries a single result code; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioUseSkillRes : gnet.Protocol
	{
		public int result;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
