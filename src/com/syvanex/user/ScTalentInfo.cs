/*
 * Carries talent points and four acc values; Process passes the message to TalentManager.Response,
 * not UserManager.
 */
namespace com.syvanex.user
{
	public class ScTalentInfo : gnet.Protocol
	{
		public int points;
		public int reloadacc;
		public int accuratyacc;
		public int speedacc;
		public int meleeacc;

		public override void Process()
		{
			TalentManager.Response(this);
		}
	}
}
