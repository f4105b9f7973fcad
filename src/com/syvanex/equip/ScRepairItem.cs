/*
 * A gnet.Protocol message with result and itemid, whose Process passes it to
 * EquipManager.Response.
 */
namespace com.syvanex.equip
{
	public class ScRepairItem : gnet.Protocol
	{
		public int result;
		public int itemid;

		public override void Process()
		{
			EquipManager.Response(this);
		}
	}
}
