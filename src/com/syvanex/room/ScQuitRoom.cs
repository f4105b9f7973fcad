/*
 * Reply with a role id and a kickout int; Process passes itself to FightManager.
 */
namespace com.syvanex.room
{
	public class ScQuitRoom : gnet.Protocol
	{
		public int roleid;
		public int kickout;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
