// Stand-in for the game server: league teams, rank-matching teams and their matches, room invites and watching a room.
using System;
using System.Collections.Generic;
using System.Linq;
using com.syvanex.fight;
using com.syvanex.room;
using com.syvanex.society;
using gnet;

namespace GameServer
{
	// a team forming to match (type 0 qualifying, 1 friendship, 2 league), its owner first
	public class RankTeam
	{
		public int type;
		public int owner;
		public List<int> members = new List<int>();
		public bool matching;
		public DateTime since;
		// type 2: the league team it plays for
		public int league;
	}

	// an invitation waiting for its answer
	public class Invite
	{
		public int kind;
		public int from;
		public int to;
		public int type;
		public int roomid;
	}

	public partial class GameService
	{
		public const int INVITE_RANK = 1, INVITE_ROOM = 2, INVITE_LEAGUE = 3;
		// the client's league invite, leave and kick-out types: a team, a team being formed, the substitutes
		public const int LEAGUE_TEAM = 1, LEAGUE_FORMING = 2, LEAGUE_CANDIDATE = 3;
		public const int LEAGUE_NAME_MAX = 6, LEAGUE_MIN_MEMBERS = 4, LEAGUE_PAGE = 20, LEAGUE_RECOMMENDS = 5, RANK_TEAM_MAX = 4;

		readonly List<RankTeam> rankTeams = new List<RankTeam>();
		readonly List<Invite> invites = new List<Invite>();
		// the teams being formed: captain -> roster, the captain first
		readonly Dictionary<int, List<int>> forming = new Dictionary<int, List<int>>();
		// room id -> watcher -> ready, and the roles waiting for a watcher's place
		readonly Dictionary<int, Dictionary<int, int>> watchers = new Dictionary<int, Dictionary<int, int>>();
		readonly Dictionary<int, List<int>> watchQueue = new Dictionary<int, List<int>>();

		bool HandleLeague(Session s, Protocol p)
		{
			var r = s.role;
			switch (p) {
			// league teams
			case CsLeagueInvite m: {
				var target = SessionOf(m.roleid);
				if (target == null || m.roleid == r.id || !CanInvite(r.id, m.type))
					return true;
				if (m.type == LEAGUE_FORMING && !forming.ContainsKey(r.id))
					forming[r.id] = new List<int> { r.id };
				invites.RemoveAll(x => x.kind == INVITE_LEAGUE && x.from == r.id && x.to == m.roleid);
				invites.Add(new Invite { kind = INVITE_LEAGUE, from = r.id, to = m.roleid, type = m.type });
				target.Send(new ScLeagueInvite { invitetype = m.type, inviteroleinfo = MemberOf(r) });
				return true;
			}
			case CsLeagueAcceptInvite m:
				AcceptLeagueInvite(s, m);
				return true;
			case CsLeagueCreateTeam m: {
				List<int> roster;
				forming.TryGetValue(r.id, out roster);
				var ids = m.roleids ?? new List<int>();
				int res = CheckTeamName(m.detail == null ? null : m.detail.name, null);
				if (res == 0 && (roster == null || ids.Distinct().Count() < LEAGUE_MIN_MEMBERS || ids[0] != r.id || ids.Any(id => !roster.Contains(id))))
					res = -3;
				if (res == 0 && ids.Any(id => state.LeagueTeamOf(id) != null))
					res = -4;
				if (res != 0) {
					s.Send(new ScLeagueCreateTeam { res = res });
					return true;
				}
				var team = new LeagueTeam { id = state.NextLeagueTeamId(), name = m.detail.name, icon = m.detail.icon, qq = m.detail.qq ?? string.Empty,
					phone = m.detail.phone ?? string.Empty, wechat = m.detail.wechat ?? string.Empty,
					createtime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), members = ids.Distinct().ToList() };
				state.leagueTeams.Add(team);
				forming.Remove(r.id);
				foreach (var id in team.members) {
					invites.RemoveAll(x => x.kind == INVITE_LEAGUE && (x.from == id || x.to == id));
					foreach (var other in state.leagueTeams)
						other.applicants.Remove(id);
					var member = SessionOf(id);
					if (member == null)
						continue;
					member.Send(new ScLeagueCreateTeam { res = 0 });
					member.Send(TeamDetail(team));
				}
				return true;
			}
			case CsLeagueLeave m:
				LeaveLeague(r.id);
				return true;
			case CsLeagueKickout m:
				KickLeague(r.id, m.type, m.roleid);
				return true;
			case CsLeagueAppoint m: {
				var team = CaptainOf(r.id);
				if (team == null || team.issign == 0 || m.roleid == r.id || !team.members.Contains(m.roleid))
					return true;
				team.members.Remove(m.roleid);
				team.members.Insert(0, m.roleid);
				SendToTeam(team, new ScLeagueAppoint { appointroleid = m.roleid });
				return true;
			}
			case CsLeagueUpdateInfo m: {
				// a team's captain changes its info; without a team the form's info is checked and given back
				var team = state.LeagueTeamOf(r.id);
				if (team != null && team.members[0] != r.id)
					return true;
				var detail = m.detail ?? new LeagueTeamDetail();
				int res = CheckTeamName(detail.name, team);
				if (res != 0) {
					s.Send(new ScLeagueUpdateInfo { res = res, info = detail });
					return true;
				}
				if (team == null) {
					s.Send(new ScLeagueUpdateInfo { res = 0, info = detail });
					return true;
				}
				team.name = detail.name;
				team.icon = detail.icon;
				team.qq = detail.qq ?? string.Empty;
				team.phone = detail.phone ?? string.Empty;
				team.wechat = detail.wechat ?? string.Empty;
				SendToTeam(team, new ScLeagueUpdateInfo { res = 0, info = DetailOf(team) });
				return true;
			}
			case CsLeagueTeamDetail m: {
				var team = state.leagueTeams.Find(x => x.id == m.id);
				if (team != null)
					s.Send(TeamDetail(team));
				return true;
			}
			case CsLeagueChartList m:
				SendLeagueChart(s, Math.Max(0, m.page));
				return true;
			case CsLeagueChartPageByName m: {
				// the page that holds the team of that name
				int index = LeagueChart().FindIndex(x => x.name == m.name);
				SendLeagueChart(s, index < 0 ? 0 : index / LEAGUE_PAGE);
				return true;
			}
			case CsLeagueRecommendTeam m: {
				// teams with a free place, best first
				var own = state.LeagueTeamOf(r.id);
				s.Send(new ScLeagueRecommendTeam { teams = LeagueChart().Where(x => x != own && x.members.Count < state.leagueCapacity)
					.Take(LEAGUE_RECOMMENDS).ToDictionary(x => x.id, x => ChartInfoOf(x)) });
				return true;
			}
			case CsLeagueJoin m: {
				// an application to the team, for its captain to answer
				var team = state.leagueTeams.Find(x => x.id == m.teamid);
				int res = team == null ? -1 : state.LeagueTeamOf(r.id) != null ? -2 : team.members.Count >= state.leagueCapacity ? -3 : 0;
				if (res == 0 && !team.applicants.Contains(r.id)) {
					team.applicants.Add(r.id);
					SessionOf(team.members[0])?.Send(new ScLeagueJoinListAdd { roleid = r.id, info = state.PropertyOf(r) });
				}
				s.Send(new ScLeagueJoin { res = res, leaguename = team == null ? string.Empty : team.name });
				return true;
			}
			case CsLeagueJoinRes m: {
				// the captain's answer to an application: 0 takes the role in, -1 refuses
				var team = CaptainOf(r.id);
				var role = state.FindRole(m.roleid);
				if (team == null || role == null || !team.applicants.Remove(role.id))
					return true;
				if (m.ret != 0 || state.LeagueTeamOf(role.id) != null || team.members.Count >= state.leagueCapacity)
					return true;
				foreach (var other in state.leagueTeams)
					other.applicants.Remove(role.id);
				var info = MemberOf(role);
				SendToTeam(team, new ScLeagueAcceptInvite { res = 0, invitetype = LEAGUE_TEAM, beinviteroleinfo = info });
				team.members.Add(role.id);
				SessionOf(role.id)?.Send(TeamDetail(team));
				return true;
			}
			case CsLeagueCheckIn m: {
				var team = state.LeagueTeamOf(r.id);
				int res = team == null ? -1 : team.checkin.Contains(r.id) ? 1 : 0;
				if (res == 0)
					team.checkin.Add(r.id);
				s.Send(new ScLeagueCheckIn { res = res });
				return true;
			}
			case CsLeagueSign m: {
				// the captain signs the team up for the qualifier: 1 not a captain or signed already, 2 too few members
				var team = CaptainOf(r.id);
				int res = team == null || team.issign == 0 ? 1 : team.members.Count < LEAGUE_MIN_MEMBERS ? 2 : 0;
				if (res == 0) {
					team.issign = 0;
					team.leftfightnum = state.leagueFights;
					// the team's detail first: the sign-up's answer shows its fights left
					SendToTeam(team, TeamDetail(team));
				}
				s.Send(new ScLeagueSign { res = res });
				return true;
			}
			case CsLeagueBack m: {
				// the captain sends the substitutes who accepted
				var team = CaptainOf(r.id);
				int res = team == null || team.canback != 0 ? -1 : 0;
				if (res == 0) {
					team.candidates = team.pendingCandidates.ToList();
					team.pendingCandidates.Clear();
					team.canback = 1;
				}
				s.Send(new ScLeagueBack { res = res });
				return true;
			}
			case CsLeagueFamer m: {
				var season = state.leagueSeasons.Find(x => x.season == m.season);
				var famer = new ScLeagueFamer { seasonnum = m.season, teamrecords = new LinkedList<LeagueRecordInfo>() };
				if (season != null) {
					famer.finalfighttime = season.finalfighttime;
					famer.firstwin = season.firstwin;
					famer.secondwin = season.secondwin;
					foreach (var record in season.records)
						famer.teamrecords.AddLast(new LeagueRecordInfo { id = record.id, name = record.name });
				}
				s.Send(famer);
				return true;
			}
			case CsLeagueRecordDetail m: {
				var season = state.leagueSeasons.Find(x => x.season == m.season);
				if (season == null || m.rank < 0 || m.rank >= season.records.Count)
					return true;
				var record = season.records[m.rank];
				s.Send(new ScLeagueRecordDetail { ranknum = m.rank + 1, member = record.members.ToList(),
					detail = new LeagueTeamDetail { name = record.name, icon = record.icon, qq = record.qq ?? string.Empty, phone = record.phone ?? string.Empty, wechat = record.wechat ?? string.Empty } });
				return true;
			}
			case CsLeagueMatchInfo m:
				s.Send(new ScLeagueMatchInfo { stage = m.stage, matchinfo = state.leaguePairs.Where(x => x.stage == m.stage).Select(x => new LeagueMatchPairInfo {
					teamaid = x.teama, teama = LeagueTeamName(x.teama), teambid = x.teamb, teamb = LeagueTeamName(x.teamb), starttime = x.starttime }).ToList() });
				return true;
			case CsLeagueRank m: {
				// a signed team with fights left plays: its online members form the league's matching team
				var team = state.LeagueTeamOf(r.id);
				if (team == null || team.issign != 0 || team.leftfightnum <= 0)
					return true;
				Leave(r.id);
				var players = new List<int> { r.id };
				players.AddRange(team.members.Where(id => id != r.id && SessionOf(id) != null && RoomOf(id) == null).Take(RANK_TEAM_MAX - 1));
				foreach (var id in players)
					LeaveRank(id, false);
				var rank = new RankTeam { type = 2, owner = r.id, members = players, league = team.id };
				rankTeams.Add(rank);
				SendRankTeam(rank);
				return true;
			}
			case CsLeagueWatch m: {
				// -1 no such team, -2 not fighting, -3 no place to watch
				var team = state.leagueTeams.Find(x => x.id == m.teamid);
				var room = team == null ? null : rooms.Find(x => x.started && x.sides.Keys.Any(team.members.Contains));
				int res = team == null ? -1 : room == null ? -2 : room.info.watchlimit != 0 || Watchers(room).Count >= state.watchMax ? -3 : 0;
				s.Send(new ScLeagueWatch { res = res });
				if (res == 0)
					Watch(s, room);
				return true;
			}

			// rank matching
			case CsRankCreate m: {
				Leave(r.id);
				LeaveRank(r.id, false);
				var rank = new RankTeam { type = m.type, owner = r.id, members = new List<int> { r.id } };
				rankTeams.Add(rank);
				SendRankTeam(rank);
				return true;
			}
			case CsRankInvite m: {
				var rank = RankTeamOf(r.id);
				var target = SessionOf(m.roleid);
				if (rank == null || rank.owner != r.id || rank.matching || rank.members.Count >= RANK_TEAM_MAX || target == null || rank.members.Contains(m.roleid))
					return true;
				invites.RemoveAll(x => x.kind == INVITE_RANK && x.from == r.id && x.to == m.roleid);
				invites.Add(new Invite { kind = INVITE_RANK, from = r.id, to = m.roleid, type = rank.type });
				target.Send(new ScRankInvite { roleid = r.id, name = r.name, ranktype = rank.type });
				return true;
			}
			case CsRankInviteResp m: {
				// an accepted invitation takes the player into the inviter's team; a refusal is only dropped
				var invite = invites.Find(x => x.kind == INVITE_RANK && x.from == m.roleid && x.to == r.id);
				if (invite == null)
					return true;
				invites.Remove(invite);
				var rank = RankTeamOf(m.roleid);
				if (m.accept == 0 || rank == null || rank.owner != m.roleid || rank.matching || rank.members.Count >= RANK_TEAM_MAX)
					return true;
				Leave(r.id);
				LeaveRank(r.id, false);
				rank.members.Add(r.id);
				SendRankTeam(rank);
				return true;
			}
			case CsRankQuit m:
				LeaveRank(r.id, true);
				return true;
			case CsRankReady m: {
				// 0: the owner starts matching; 1: the owner stops it, anyone else leaves the team
				var rank = RankTeamOf(r.id);
				if (rank == null)
					return true;
				if (rank.owner != r.id) {
					if (m.ready != 0)
						LeaveRank(r.id, true);
					return true;
				}
				if (m.ready != 0) {
					rank.matching = false;
					SendRankTeam(rank);
					return true;
				}
				rank.matching = true;
				rank.since = DateTime.UtcNow;
				var other = rankTeams.Find(x => x != rank && x.matching && x.type == rank.type && (rank.type != 2 || x.league != rank.league) && x.members.All(id => SessionOf(id) != null));
				if (other != null)
					StartRankMatch(other, rank);
				return true;
			}
			case CsRankInfo m: {
				var waiting = rankTeams.Where(x => x.matching).ToList();
				s.Send(new ScRankInfo {
					waittime = waiting.Count == 0 ? 0 : (int)waiting.Average(x => (DateTime.UtcNow - x.since).TotalSeconds),
					readynum = waiting.Sum(x => x.members.Count),
					fightnum = rooms.Where(x => x.started).Sum(x => x.sides.Count) });
				return true;
			}

			// room invites and watching
			case CsRoomInvite m: {
				var room = RoomOf(r.id);
				var target = SessionOf(m.roleid);
				if (room == null || room.roomid != m.roomid || target == null || room.sides.ContainsKey(m.roleid))
					return true;
				invites.RemoveAll(x => x.kind == INVITE_ROOM && x.from == r.id && x.to == m.roleid);
				invites.Add(new Invite { kind = INVITE_ROOM, from = r.id, to = m.roleid, roomid = room.roomid });
				target.Send(new ScRoomInvite { roleid = r.id, name = r.name, roomid = room.roomid, password = room.info.password ?? string.Empty });
				return true;
			}
			case CsRoomInviteReject m:
				// no answer in the protocol: the invitation is dropped
				invites.RemoveAll(x => x.kind == INVITE_ROOM && x.from == m.roleid && x.to == r.id);
				return true;
			case CsWatchRoom m: {
				var room = rooms.Find(x => x.roomid == m.roomid);
				int result = room == null ? ROOM_MISSING : !string.IsNullOrEmpty(room.info.password) && room.info.password != m.password ? ROOM_PASSWORD
					: room.info.watchlimit != 0 ? ROOM_FULL : 0;
				if (result != 0)
					s.Send(new ScJoinRoom { result = result });
				else
					Watch(s, room);
				return true;
			}
			case CsWatchReady m: {
				// a ready watcher of a fight that has started goes to the room server
				var room = rooms.Find(x => x.roomid == m.roomid);
				if (room == null || !Watchers(room).ContainsKey(r.id))
					return true;
				watchers[room.roomid][r.id] = m.ready != 0 ? 1 : 0;
				SendWatchInfo(room);
				if (m.ready != 0 && room.started)
					s.Send(this.room.Admit(r.id, room.roomid));
				AdmitQueued(room);
				return true;
			}
			}
			return false;
		}

		// at the login: the season's status, and a team's member his team
		void SendLeague(Session s)
		{
			s.Send(new ScLeagueStatus { curstatus = state.leagueStatus, curseason = state.leagueSeason, historyseasonnum = state.leagueSeasons.Count,
				stagetime = (int)(State.Now + state.leagueStageSeconds) });
			var team = state.LeagueTeamOf(s.role.id);
			if (team != null)
				s.Send(TeamDetail(team));
		}

		// a league fight is over: its winners get the day's prize, and everyone who fought is told the winners
		void SendMatchWinners(Room room)
		{
			var winners = room.sides.Where(x => x.Value == room.winside).Select(x => state.FindRole(x.Key)).Where(x => x != null).ToList();
			var prize = state.leaguePrize ?? new Prize();
			foreach (var r in winners) {
				Grant(r, prize, new Gains());
				var game = SessionOf(r.id);
				if (game != null)
					SendDepot(game);
			}
			var message = new ScMatchWinners { prize = prize.item, prizetime = prize.days, winners = winners.ToDictionary(x => x.id, state.PropertyOf) };
			foreach (var id in room.sides.Keys)
				SessionOf(id)?.Send(message);
		}

		static LeagueTeamDetail DetailOf(LeagueTeam team)
		{
			return new LeagueTeamDetail { name = team.name, icon = team.icon, qq = team.qq ?? string.Empty, phone = team.phone ?? string.Empty, wechat = team.wechat ?? string.Empty };
		}

		// isonline: 0 online, 1 offline
		LeagueMemberInfo MemberOf(Role role)
		{
			return new LeagueMemberInfo(role.id, role.name, 0, 0, role.rank, role.icon, SessionOf(role.id) != null ? 0 : 1);
		}

		ScLeagueTeamDetail TeamDetail(LeagueTeam team)
		{
			return new ScLeagueTeamDetail { id = team.id, detail = DetailOf(team), leftfightnum = team.leftfightnum, point = team.point,
				createtime = team.createtime, issign = team.issign, checkinroles = team.checkin.ToList(), canback = team.canback,
				capacity = state.leagueCapacity,
				members = new LinkedList<LeagueMemberInfo>(team.members.Select(state.FindRole).Where(x => x != null).Select(MemberOf)) };
		}

		LeagueTeam CaptainOf(int roleid)
		{
			var team = state.LeagueTeamOf(roleid);
			return team != null && team.members[0] == roleid ? team : null;
		}

		void SendToTeam(LeagueTeam team, Protocol p)
		{
			foreach (var id in team.members)
				SessionOf(id)?.Send(p);
		}

		// who may invite: a role with no team to the team he forms; a captain to his team or its substitutes
		bool CanInvite(int roleid, int type)
		{
			switch (type) {
			case LEAGUE_FORMING:
				return state.LeagueTeamOf(roleid) == null && !forming.Any(x => x.Key != roleid && x.Value.Contains(roleid));
			case LEAGUE_TEAM: {
				var team = CaptainOf(roleid);
				return team != null && team.issign != 0;
			}
			case LEAGUE_CANDIDATE: {
				var team = CaptainOf(roleid);
				return team != null && team.canback == 0;
			}
			}
			return false;
		}

		// ret -1 accepts, -2 refuses; the inviter hears -3 for a refusal, the invitee -1 when there is no place for him
		void AcceptLeagueInvite(Session s, CsLeagueAcceptInvite m)
		{
			var r = s.role;
			var invite = invites.Find(x => x.kind == INVITE_LEAGUE && x.from == m.inviterid && x.to == r.id && x.type == m.type);
			var inviter = state.FindRole(m.inviterid);
			if (invite == null || inviter == null)
				return;
			invites.Remove(invite);
			var info = MemberOf(r);
			if (m.ret != -1) {
				SessionOf(inviter.id)?.Send(new ScLeagueAcceptInvite { res = -3, invitetype = m.type, beinviteroleinfo = info });
				return;
			}
			var full = new ScLeagueAcceptInvite { res = -1, invitetype = m.type, beinviteroleinfo = info };
			switch (m.type) {
			case LEAGUE_FORMING: {
				List<int> roster;
				if (!forming.TryGetValue(inviter.id, out roster) || roster.Count >= state.leagueCapacity || state.LeagueTeamOf(r.id) != null
					|| forming.Any(x => x.Value.Contains(r.id))) {
					s.Send(full);
					return;
				}
				foreach (var id in roster)
					SessionOf(id)?.Send(new ScLeagueAcceptInvite { res = 0, invitetype = m.type, beinviteroleinfo = info });
				roster.Add(r.id);
				s.Send(new ScLeagueSyncInfo { members = roster.Select(state.FindRole).Where(x => x != null).Select(MemberOf).ToList() });
				break;
			}
			case LEAGUE_TEAM: {
				var team = CaptainOf(inviter.id);
				if (team == null || state.LeagueTeamOf(r.id) != null || team.members.Count >= state.leagueCapacity || forming.Any(x => x.Value.Contains(r.id))) {
					s.Send(full);
					return;
				}
				team.members.Add(r.id);
				foreach (var other in state.leagueTeams)
					other.applicants.Remove(r.id);
				SendToTeam(team, new ScLeagueAcceptInvite { res = 0, invitetype = m.type, beinviteroleinfo = info });
				s.Send(TeamDetail(team));
				break;
			}
			case LEAGUE_CANDIDATE: {
				var team = CaptainOf(inviter.id);
				if (team == null || team.canback != 0 || team.members.Contains(r.id) || team.pendingCandidates.Contains(r.id)
					|| team.pendingCandidates.Count >= state.leagueCapacity) {
					s.Send(full);
					return;
				}
				team.pendingCandidates.Add(r.id);
				var accepted = new ScLeagueAcceptInvite { res = 0, invitetype = m.type, beinviteroleinfo = info };
				SessionOf(inviter.id)?.Send(accepted);
				s.Send(accepted);
				break;
			}
			}
		}

		// a name of 1 to 6 characters without blanks (-1), not another team's (-2)
		int CheckTeamName(string name, LeagueTeam own)
		{
			if (string.IsNullOrEmpty(name) || name.Length > LEAGUE_NAME_MAX || name.Any(c => char.IsWhiteSpace(c) || char.IsControl(c)))
				return -1;
			return state.leagueTeams.Any(x => x != own && x.name == name) ? -2 : 0;
		}

		// the role leaves the team he forms or is in, or the substitutes; everyone concerned hears it (the role too)
		void LeaveLeague(int roleid)
		{
			var roster = forming.FirstOrDefault(x => x.Value.Contains(roleid));
			if (roster.Value != null) {
				var leave = new ScLeagueLeave { leavetype = LEAGUE_FORMING, roleid = roleid };
				foreach (var id in roster.Value)
					SessionOf(id)?.Send(leave);
				// the captain leaving ends the forming
				if (roster.Key == roleid)
					forming.Remove(roleid);
				else
					roster.Value.Remove(roleid);
				return;
			}
			var team = state.LeagueTeamOf(roleid);
			if (team != null) {
				// a signed team keeps its members
				if (team.issign == 0)
					return;
				SendToTeam(team, new ScLeagueLeave { leavetype = LEAGUE_TEAM, roleid = roleid });
				RemoveMember(team, roleid);
				return;
			}
			team = state.leagueTeams.Find(x => x.candidates.Contains(roleid) || x.pendingCandidates.Contains(roleid));
			if (team != null) {
				team.candidates.Remove(roleid);
				team.pendingCandidates.Remove(roleid);
				var leave = new ScLeagueLeave { leavetype = LEAGUE_CANDIDATE, roleid = roleid };
				SessionOf(team.members[0])?.Send(leave);
				SessionOf(roleid)?.Send(leave);
			}
		}

		void KickLeague(int captain, int type, int roleid)
		{
			var kick = new ScLeagueKickout { kickouttype = type, kickoutroleid = roleid };
			switch (type) {
			case LEAGUE_FORMING: {
				List<int> roster;
				if (roleid == captain || !forming.TryGetValue(captain, out roster) || !roster.Contains(roleid))
					return;
				foreach (var id in roster)
					SessionOf(id)?.Send(kick);
				roster.Remove(roleid);
				break;
			}
			case LEAGUE_TEAM: {
				var team = CaptainOf(captain);
				if (team == null || team.issign == 0 || roleid == captain || !team.members.Contains(roleid))
					return;
				SendToTeam(team, kick);
				RemoveMember(team, roleid);
				break;
			}
			case LEAGUE_CANDIDATE: {
				var team = CaptainOf(captain);
				if (team == null || !(team.candidates.Remove(roleid) | team.pendingCandidates.Remove(roleid)))
					return;
				SessionOf(captain)?.Send(kick);
				SessionOf(roleid)?.Send(kick);
				break;
			}
			}
		}

		void RemoveMember(LeagueTeam team, int roleid)
		{
			team.members.Remove(roleid);
			team.checkin.Remove(roleid);
			if (team.members.Count == 0)
				state.leagueTeams.Remove(team);
		}

		// the teams best first: by points, then streak
		List<LeagueTeam> LeagueChart()
		{
			return state.leagueTeams.OrderByDescending(x => x.point).ThenByDescending(x => x.streak).ThenBy(x => x.id).ToList();
		}

		LeagueChartSimpleInfo ChartInfoOf(LeagueTeam team)
		{
			var captain = state.FindRole(team.members[0]);
			return new LeagueChartSimpleInfo { id = team.id, name = team.name, captain = captain != null ? captain.name : string.Empty, point = team.point, streak = team.streak };
		}

		void SendLeagueChart(Session s, int page)
		{
			var chart = LeagueChart();
			s.Send(new ScLeagueChartList { pageindex = page, totalpage = (chart.Count + LEAGUE_PAGE - 1) / LEAGUE_PAGE,
				leagueteams = new LinkedList<LeagueChartSimpleInfo>(chart.Skip(page * LEAGUE_PAGE).Take(LEAGUE_PAGE).Select(ChartInfoOf)) });
		}

		// a team now, or as the latest season that had it recorded it
		string LeagueTeamName(int id)
		{
			var team = state.leagueTeams.Find(x => x.id == id);
			if (team != null)
				return team.name;
			var record = state.leagueSeasons.OrderByDescending(x => x.season).SelectMany(x => x.records).FirstOrDefault(x => x.id == id);
			return record != null ? record.name : string.Empty;
		}

		RankTeam RankTeamOf(int roleid)
		{
			return rankTeams.Find(x => x.members.Contains(roleid));
		}

		void SendRankTeam(RankTeam rank)
		{
			var info = new ScRankTeamInfo { ranktype = rank.type, ownerid = rank.owner, players = rank.members.Select(state.FindRole).Where(x => x != null)
				.Select(x => new RankPlayerInfo { roleid = x.id, name = x.name, rank = x.rank, iconid = x.icon, medals = state.MedalsOf(x.id) }).ToList() };
			var league = rank.type == 2 ? state.leagueTeams.Find(x => x.id == rank.league) : null;
			foreach (var id in rank.members) {
				SessionOf(id)?.Send(MatchStatOf(league, id));
				SessionOf(id)?.Send(info);
			}
		}

		// what the matching windows show: a league team's fights left, points and winning streak, else the role's rank points and wins
		ScMatchStat MatchStatOf(LeagueTeam league, int roleid)
		{
			if (league != null)
				return new ScMatchStat { remain = league.leftfightnum, point = league.point, wins = league.streak };
			var row = state.ChartOf(roleid);
			return new ScMatchStat { point = row.rankpoint, wins = row.rankwin };
		}

		// out of his matching team: the others get the team as it is now, the role (told) an empty team
		void LeaveRank(int roleid, bool tell)
		{
			var rank = RankTeamOf(roleid);
			if (rank == null)
				return;
			rank.members.Remove(roleid);
			invites.RemoveAll(x => x.kind == INVITE_RANK && x.from == roleid);
			if (rank.members.Count == 0) {
				rankTeams.Remove(rank);
			} else {
				if (rank.owner == roleid) {
					rank.owner = rank.members[0];
					rank.matching = false;
				}
				SendRankTeam(rank);
			}
			if (tell)
				SessionOf(roleid)?.Send(new ScRankTeamInfo { ranktype = rank.type, ownerid = -1, players = new List<RankPlayerInfo>() });
		}

		// two matched teams fight: a started room with a side each, its members handed to the room server
		void StartRankMatch(RankTeam a, RankTeam b)
		{
			var owner = state.FindRole(a.owner);
			var room = new Room { roomid = nextRoom++, owner = a.owner, started = true,
				info = new RoomInfo { gamemode = state.roomMode, mapid = state.roomMap, playerlimits = a.members.Count + b.members.Count, title = owner.name, password = string.Empty } };
			foreach (var team in new[] { a, b }) {
				team.matching = false;
				foreach (var id in team.members) {
					Leave(id);
					room.sides[id] = team == a ? 1 : 2;
					room.flags[id] = 1;
				}
				// a league fight counts against the team's fights
				var league = state.leagueTeams.Find(x => x.id == team.league);
				if (team.type == 2 && league != null) {
					league.leftfightnum = Math.Max(0, league.leftfightnum - 1);
					SendToTeam(league, new ScLeagueRankInfoChange { leftfightnum = league.leftfightnum, point = league.point });
					SendToTeam(league, MatchStatOf(league, 0));
				}
			}
			rooms.Add(room);
			SendDetail(room);
			this.room.StartFight(room, SessionOf, () => { SendDetail(room); if (a.type == 2) SendMatchWinners(room); });
			foreach (var member in room.sides.Keys)
				SessionOf(member)?.Send(this.room.Admit(member, room.roomid));
		}

		// the room's watchers still watching: online and not playing in a room
		Dictionary<int, int> Watchers(Room room)
		{
			Dictionary<int, int> list;
			if (!watchers.TryGetValue(room.roomid, out list))
				watchers[room.roomid] = list = new Dictionary<int, int>();
			foreach (var id in list.Keys.ToList())
				if (SessionOf(id) == null || RoomOf(id) != null)
					list.Remove(id);
			foreach (var gone in watchers.Keys.Where(x => !rooms.Exists(y => y.roomid == x)).ToList()) {
				watchers.Remove(gone);
				watchQueue.Remove(gone);
			}
			return list;
		}

		// the player watches the room, or waits in its queue while the watchers' places are taken
		void Watch(Session s, Room room)
		{
			int roleid = s.role.id;
			foreach (var list in watchers.Values)
				list.Remove(roleid);
			foreach (var queue in watchQueue.Values)
				queue.Remove(roleid);
			AdmitQueued(room);
			var current = Watchers(room);
			if (current.Count >= state.watchMax) {
				List<int> queue;
				if (!watchQueue.TryGetValue(room.roomid, out queue))
					watchQueue[room.roomid] = queue = new List<int>();
				queue.Add(roleid);
				s.Send(new ScWaitWatchInfo { roomid = room.roomid, waitnum = queue.Count, position = queue.Count, map = room.info.mapid });
				return;
			}
			Leave(roleid);
			current[roleid] = 0;
			s.Send(new ScJoinRoom { result = 0, lineid = room.line, roomid = room.roomid, observer = 1 });
			s.Send(new ScRoomDetail { roomid = room.roomid, roominfo = room.info, ownerid = room.owner,
				players = room.sides.Select(x => new BattleSidePlayer { roleid = x.Key, playerInfo = new PlayerInfo { prop = state.PropertyOf(state.FindRole(x.Key)), side = x.Value, flags = room.flags[x.Key] } }).ToList() });
			SendWatchInfo(room);
		}

		// the waiting roles still online take the places that have come free, first come first
		void AdmitQueued(Room room)
		{
			List<int> queue;
			if (!watchQueue.TryGetValue(room.roomid, out queue))
				return;
			while (queue.Count > 0 && Watchers(room).Count < state.watchMax) {
				var waiting = SessionOf(queue[0]);
				queue.RemoveAt(0);
				if (waiting != null && RoomOf(waiting.role.id) == null)
					Watch(waiting, room);
			}
		}

		void SendWatchInfo(Room room)
		{
			var list = Watchers(room);
			foreach (var watcher in list)
				SessionOf(watcher.Key)?.Send(new ScWatchInfo { ready = watcher.Value, current = list.Count, maxim = state.watchMax });
		}
	}
}
