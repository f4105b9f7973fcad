/*
 * Carries role id and float HP increase; Process forwards both to ClientManager.AddHP.
 */
namespace com.syvanex.gclient
{
	public class ScAddHP : gnet.Protocol
	{
		public int roleid;
		public float hpadd;

		public override void Process()
		{
			ClientManager.AddHP(roleid, hpadd);
		}
	}
}
