/*
 * Carries role id and skill id; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScBioUseSkillBrd : gnet.Protocol
	{
		public int roleid;
		public int skillid;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
