/*
 * A gnet.Protocol message with result, actorid and a long desttime; Process hands it to
 * EquipManager.Response.
 */
namespace com.syvanex.equip
{
	public class ScBuyActor : gnet.Protocol
	{
		public int result;
		public int actorid;
		public long desttime;

		public override void Process()
		{
			EquipManager.Response(this);
		}
	}
}
