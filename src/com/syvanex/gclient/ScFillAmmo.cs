/*
 * Carries role id and ret code; Process forwards both to ClientManager.FillAmmo.
 */
namespace com.syvanex.gclient
{
	public class ScFillAmmo : gnet.Protocol
	{
		public int roleid;
		public int ret;

		public override void Process()
		{
			ClientManager.FillAmmo(roleid, ret);
		}
	}
}
