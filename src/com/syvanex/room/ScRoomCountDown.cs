/*
 * Carries one remaintime int; Process passes the object to FightManager.Response.
 */
namespace com.syvanex.room
{
	public class ScRoomCountDown : gnet.Protocol
	{
		public int remaintime;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
