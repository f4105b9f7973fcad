/*
 * Carries role id, pos and weapon; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScEquipPosChange : gnet.Protocol
	{
		public int roleid;
		public int pos;
		public int weapon;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
