/*
 * Carries role id and drop id; Process forwards both to ClientManager.PickupItem.
 */
namespace com.syvanex.gclient
{
	public class ScPickupItem : gnet.Protocol
	{
		public int roleid;
		public int dropid;

		public override void Process()
		{
			ClientManager.PickupItem(roleid, dropid);
		}
	}
}
