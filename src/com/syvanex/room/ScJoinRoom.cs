/*
 * Reply with result, lineid, roomid and observer ints; Process forwards it to
 * FightManager.Response.
 */
namespace com.syvanex.room
{
	public class ScJoinRoom : gnet.Protocol
	{
		public int result;
		public int lineid;
		public int roomid;
		public int observer;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
