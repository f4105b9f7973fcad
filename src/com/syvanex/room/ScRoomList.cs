/*
 * Holds a list of RoomStatus from com.syvanex.fight; Process forwards it to FightManager.Response.
 */
using System.Collections.Generic;
using com.syvanex.fight;

namespace com.syvanex.room
{
	public class ScRoomList : gnet.Protocol
	{
		public List<RoomStatus> rooms;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
