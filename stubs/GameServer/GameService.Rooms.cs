// Stand-in for the game server: lines and rooms. A room's members get its detail after each
// change; when the owner starts, every member is handed to the room server (ScLoginRoom).
using System.Collections.Generic;
using System.Linq;
using com.syvanex.fight;
using com.syvanex.room;
using com.syvanex.user;
using gnet;

namespace GameServer
{
	public class Room
	{
		public int roomid;
		public int line;
		public int owner;
		public bool started;
		public RoomInfo info;
		// role id -> side (1 or 2) and flags (bit 1: ready)
		public Dictionary<int, int> sides = new Dictionary<int, int>();
		public Dictionary<int, int> flags = new Dictionary<int, int>();
		// the side that won its last fight
		public int winside;
	}

	public partial class GameService
	{
		// the results a join or create shows (text ids of the client's notices)
		public const int ROOM_MISSING = 141, ROOM_FULL = 142, ROOM_PASSWORD = 143;

		readonly List<Room> rooms = new List<Room>();
		int nextRoom = 1;

		Room RoomOf(int roleid)
		{
			return rooms.Find(x => x.sides.ContainsKey(roleid));
		}

		bool HandleRoom(Session s, Protocol p)
		{
			var r = s.role;
			switch (p) {
			case CsGetLineInfo m:
				SendLines(s);
				return true;
			case CsGetRoomList m:
				s.Send(new ScRoomList { rooms = rooms.Where(x => x.line == m.line).Select(x => new RoomStatus { roomid = x.roomid, roominfo = x.info, started = x.started ? 1 : 0, membercount = x.sides.Count }).ToList() });
				return true;
			case CsCreateRoom m: {
				Leave(r.id);
				var room = new Room { roomid = nextRoom++, line = m.lineid, owner = r.id,
					info = new RoomInfo { gamemode = state.roomMode, mapid = state.roomMap, playerlimits = state.roomPlayers, title = r.name, password = string.Empty } };
				rooms.Add(room);
				s.Send(new ScCreateRoom { result = 0, lineid = m.lineid });
				Join(s, room);
				return true;
			}
			case CsJoinRoom m: {
				var room = rooms.Find(x => x.roomid == m.roomid);
				int result = room == null ? ROOM_MISSING : room.sides.Count >= room.info.playerlimits ? ROOM_FULL
					: !string.IsNullOrEmpty(room.info.password) && room.info.password != m.password ? ROOM_PASSWORD : 0;
				if (result != 0)
					s.Send(new ScJoinRoom { result = result });
				else
					Join(s, room);
				return true;
			}
			case CsJoinRoomByRole m: {
				var room = RoomOf(m.roleid);
				if (room == null || room.sides.Count >= room.info.playerlimits)
					s.Send(new ScJoinRoom { result = room == null ? ROOM_MISSING : ROOM_FULL });
				else
					Join(s, room);
				return true;
			}
			case CsQuitRoom _: case com.syvanex.generial.CsQuit _:
				Leave(r.id);
				return true;
			case CsChangeRoom m: {
				var room = RoomOf(r.id);
				if (room == null || room.owner != r.id)
					return true;
				room.info = m.roominfo;
				SendDetail(room);
				return true;
			}
			case CsChangeSide m: {
				var room = RoomOf(r.id);
				if (room == null || (m.side != 1 && m.side != 2))
					return true;
				room.sides[r.id] = m.side;
				SendDetail(room);
				return true;
			}
			case com.syvanex.chat.ChatMessageInTeam m: {
				// a member's line goes to everyone in his room, himself too
				var room = RoomOf(r.id);
				if (room == null || room.roomid != m.roomid)
					return true;
				foreach (var member in room.sides.Keys)
					SessionOf(member)?.Send(new com.syvanex.chat.ChatMessageInTeam(room.roomid, r.id, m.content));
				return true;
			}
			case CsPveBuff m: this.room.PveBuff(RoomOf(r.id), r.id, m.propid, m.add != 0, SessionOf); return true;
			case CsRoomReady m: {
				var room = RoomOf(r.id);
				if (room == null)
					return true;
				room.flags[r.id] = m.state != 0 ? 1 : 0;
				SendDetail(room);
				// the owner's ready starts the fight once everyone else is ready
				if (room.owner == r.id && m.state != 0 && room.flags.All(f => f.Key == r.id || (f.Value & 1) != 0)) {
					room.started = true;
					this.room.StartFight(room, SessionOf, () => SendDetail(room));
					foreach (var member in room.sides.Keys)
						SessionOf(member)?.Send(this.room.Admit(member, room.roomid));
					// and the watchers who are ready
					foreach (var watcher in Watchers(room).Where(x => x.Value != 0))
						SessionOf(watcher.Key)?.Send(this.room.Admit(watcher.Key, room.roomid));
				}
				return true;
			}
			}
			return false;
		}

		// the lines and how many are in their rooms (at the login too, so the battle menu knows them)
		void SendLines(Session s)
		{
			s.Send(new ScLineInfo { lines = state.lines.Select(l => new LineItemData { line = l.id, maxnum = l.maxnum, playernum = rooms.Where(x => x.line == l.id).Sum(x => x.sides.Count) }).ToList() });
		}

		Session SessionOf(int roleid)
		{
			return sessions.Find(x => x.role != null && x.role.id == roleid);
		}

		void Join(Session s, Room room)
		{
			Leave(s.role.id);
			room.sides[s.role.id] = room.sides.Values.Count(v => v == 1) <= room.sides.Values.Count(v => v == 2) ? 1 : 2;
			room.flags[s.role.id] = 0;
			s.Send(new ScJoinRoom { result = 0, lineid = room.line, roomid = room.roomid, observer = 0 });
			SendDetail(room);
			SyncFriendStatus(s.role);
		}

		void Leave(int roleid)
		{
			var room = RoomOf(roleid);
			if (room == null)
				return;
			foreach (var member in room.sides.Keys)
				SessionOf(member)?.Send(new ScQuitRoom { roleid = roleid, kickout = 0 });
			room.sides.Remove(roleid);
			room.flags.Remove(roleid);
			SyncFriendStatus(state.FindRole(roleid));
			if (room.sides.Count == 0) {
				rooms.Remove(room);
				return;
			}
			if (room.owner == roleid)
				room.owner = room.sides.Keys.First();
			SendDetail(room);
		}

		void SendDetail(Room room)
		{
			var detail = new ScRoomDetail { roomid = room.roomid, roominfo = room.info, ownerid = room.owner,
				players = room.sides.Select(x => {
					var role = state.FindRole(x.Key);
					return new BattleSidePlayer { roleid = x.Key, playerInfo = new PlayerInfo { prop = state.PropertyOf(role), side = x.Value, flags = room.flags[x.Key] } };
				}).ToList() };
			foreach (var member in room.sides.Keys)
				SessionOf(member)?.Send(detail);
		}
	}
}
