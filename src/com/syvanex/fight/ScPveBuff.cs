/*
 * A gnet.Protocol message of roleid, add and buffid; Process forwards it to FightManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScPveBuff : gnet.Protocol
	{
		public int roleid;
		public int add;
		public int buffid;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
