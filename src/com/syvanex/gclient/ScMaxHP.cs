/*
 * Carries role id and float max HP; Process forwards both to ClientManager.MaxHP.
 */
namespace com.syvanex.gclient
{
	public class ScMaxHP : gnet.Protocol
	{
		public int roleid;
		public float maxhp;

		public override void Process()
		{
			ClientManager.MaxHP(roleid, maxhp);
		}
	}
}
