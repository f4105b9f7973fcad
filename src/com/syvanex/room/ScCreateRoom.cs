/*
 * Reply holding result and lineid; Process hands the whole object to FightManager.Response.
 */
namespace com.syvanex.room
{
	public class ScCreateRoom : gnet.Protocol
	{
		public int result;
		public int lineid;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
