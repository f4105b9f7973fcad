/*
 * Full room snapshot with an id, RoomInfo settings, an owner id and a BattleSidePlayer list;
 * Process forwards all of it to FightManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.room
{
	public class ScRoomDetail : gnet.Protocol
	{
		public int roomid;
		public RoomInfo roominfo;
		public int ownerid;
		public List<BattleSidePlayer> players;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
