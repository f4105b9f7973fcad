// Stand-in for the room server, the players' part: praise for a player (CsAdmire) and the vote to kick one out.
using System.Collections.Generic;
using System.Linq;
using com.syvanex.fight;
using com.syvanex.gclient;
using gnet;

namespace GameServer
{
	public partial class RoomService
	{
		// room id -> role -> praises he got, and room id -> role voted on -> voters
		readonly Dictionary<int, Dictionary<int, int>> admires = new Dictionary<int, Dictionary<int, int>>();
		readonly Dictionary<int, Dictionary<int, HashSet<int>>> votes = new Dictionary<int, Dictionary<int, HashSet<int>>>();

		List<Session> MembersOf(int roomid)
		{
			return sessions.Where(x => x.role != null && roomOf.TryGetValue(x.role.id, out int o) && o == roomid).ToList();
		}

		bool HandlePlayers(Session s, Protocol p)
		{
			int roomid, other;
			if (s.role == null || !roomOf.TryGetValue(s.role.id, out roomid))
				return false;
			switch (p) {
			case CsAdmire m: {
				if (m.beadmireroleid == s.role.id || !roomOf.TryGetValue(m.beadmireroleid, out other) || other != roomid)
					return true;
				Dictionary<int, int> counts;
				if (!admires.TryGetValue(roomid, out counts))
					admires[roomid] = counts = new Dictionary<int, int>();
				counts.TryGetValue(m.beadmireroleid, out int num);
				counts[m.beadmireroleid] = ++num;
				var admire = new ScAdmire { admireroleid = s.role.id, beadmireroleid = m.beadmireroleid, beadmirenum = num };
				foreach (var member in MembersOf(roomid))
					member.Send(admire);
				return true;
			}
			case CsVoteKickout m: {
				// more than half of the others voting kicks the player out of the room
				if (m.roleid == s.role.id || !roomOf.TryGetValue(m.roleid, out other) || other != roomid)
					return true;
				Dictionary<int, HashSet<int>> room;
				if (!votes.TryGetValue(roomid, out room))
					votes[roomid] = room = new Dictionary<int, HashSet<int>>();
				HashSet<int> voters;
				if (!room.TryGetValue(m.roleid, out voters))
					room[m.roleid] = voters = new HashSet<int>();
				voters.Add(s.role.id);
				var members = MembersOf(roomid);
				bool kicked = voters.Count(x => roomOf.TryGetValue(x, out int o) && o == roomid) * 2 > members.Count(x => x.role.id != m.roleid);
				var vote = new ScVoteKickout { roleid = m.roleid, result = kicked ? 1 : 0 };
				foreach (var member in members)
					member.Send(vote);
				if (kicked) {
					room.Remove(m.roleid);
					foreach (var member in members)
						member.Send(new ScRoleQuit { roleid = m.roleid });
					Leave(m.roleid);
					// and his room connection ends, its rejoin refused: his client closes the fight (the room login's failure)
					foreach (var token in tokens.Where(x => x.Value == m.roleid).Select(x => x.Key).ToList())
						tokens.Remove(token);
					members.Find(x => x.role.id == m.roleid)?.client.Client.Shutdown(System.Net.Sockets.SocketShutdown.Both);
				}
				return true;
			}
			}
			return false;
		}
	}
}
