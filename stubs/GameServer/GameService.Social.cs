// Stand-in for the game server: charts, another role's card, friend requests and praise, and clans.
using System;
using System.Collections.Generic;
using System.Linq;
using com.syvanex.chart;
using com.syvanex.equip;
using com.syvanex.friend;
using com.syvanex.society;
using gnet;

namespace GameServer
{
	public partial class GameService
	{
		// rows of a chart page, and members of a clan page
		public const int CHART_PAGE = 20, SOCIETY_PAGE = 10;
		// the client's chart types (CsGetChart): level, week kills, medals, research, rank points, race points
		public const int CHART_RANK = 1, CHART_WEEKKILL = 2, CHART_MEDALS = 3, CHART_RESEARCH = 4, CHART_POINTS = 5, CHART_RACE = 6;

		class ChartEntry
		{
			public Role role;
			public ChartRow row;
			public int position;
		}

		bool HandleSocial(Session s, Protocol p)
		{
			var r = s.role;
			switch (p) {
			case CsGetChart m:
				if (m.type < CHART_RANK || m.type > CHART_RACE)
					return false;
				SendChart(s, m.type, m.page);
				return true;
			case CsGetRoleInfo m: {
				var role = state.FindRole(m.roleid);
				if (role == null)
					return false;
				var row = state.ChartOf(role.id);
				var society = state.SocietyOf(role.id);
				s.Send(new ScGetRoleInfo {
					roleid = role.id, name = role.name, rank = role.rank, iconid = role.icon, medals = state.MedalsOf(role.id),
					teamname = society != null ? society.name : string.Empty,
					ranknum = row.ranknum, rankwin = row.rankwin, rankpoint = row.rankpoint, killnum = row.killnum, headshots = row.headshots,
					killrate = row.killnum + row.deaths > 0 ? (float)row.killnum / (row.killnum + row.deaths) : 0f,
					defaultpolice = role.police, policesubjoin = new SubjoinMap { subjoins = new Dictionary<int, int>() },
					defaultterrist = role.terrist, terristsubjoin = new SubjoinMap { subjoins = new Dictionary<int, int>() },
					equip = new List<Equip> { new Equip { equipmap = row.equip.ToDictionary(x => x.slot, x => x.id) } }
				});
				return true;
			}
			case CsFriendRequest m: {
				var other = state.FindRole(m.roleid);
				if (other == null || other.id == r.id || r.friends.Contains(other.id))
					return true;
				if (state.friendRequests.Exists(x => x.from == other.id && x.to == r.id)) {
					// both have asked: they are friends
					state.friendRequests.RemoveAll(x => (x.from == other.id && x.to == r.id) || (x.from == r.id && x.to == other.id));
					r.friends.Add(other.id);
					other.friends.Add(r.id);
					s.Send(new ScFriendChange { status = StatusOf(other), added = true });
					SessionOf(other.id)?.Send(new ScFriendChange { status = StatusOf(r), added = true });
				} else if (!state.friendRequests.Exists(x => x.from == r.id && x.to == other.id)) {
					state.friendRequests.Add(new FriendRequest { from = r.id, to = other.id });
					SessionOf(other.id)?.Send(new ScFriendRequestChange { status = StatusOf(r), added = true });
				}
				return true;
			}
			case CsFriendPraise m:
				// no answer in the protocol: the praise is kept
				if (state.FindRole(m.roleid) != null && m.roleid != r.id)
					state.praises.Add(new Praise { from = r.id, to = m.roleid, time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
				return true;
			case CsSocietyJoin m: {
				// a request to the clan, for its owner to answer; the owner is told how many wait
				var society = state.societies.Find(x => x.id == m.societyid);
				if (society == null || state.SocietyOf(r.id) != null || society.requests.Contains(r.id))
					return true;
				society.requests.Add(r.id);
				SessionOf(society.owner)?.Send(new ScSocietyRequestSync { count = society.requests.Count });
				return true;
			}
			case CsSocietyMemberPage m: {
				// online members first, then by level
				var society = state.SocietyOf(r.id);
				var members = society == null ? new List<Role>() : society.members.Select(state.FindRole).Where(x => x != null)
					.OrderBy(x => SessionOf(x.id) != null ? 0 : 1).ThenByDescending(x => x.rank).ThenBy(x => x.id).ToList();
				s.Send(new ScSocietyMemberPage { page = m.page, total = (members.Count + SOCIETY_PAGE - 1) / SOCIETY_PAGE,
					members = members.Skip(Math.Max(0, m.page) * SOCIETY_PAGE).Take(SOCIETY_PAGE).Select(x => new SocietyRoleInfo {
						roleid = x.id, name = x.name, cachelevel = x.rank, iconid = x.icon,
						// below 1 reads as online now
						lastonlinetime = SessionOf(x.id) != null ? 0 : Math.Max(1, x.createtime) }).ToList() });
				return true;
			}
			}
			return false;
		}

		// the clan a member sees: sent to its online members when one comes online or goes
		void SyncSociety(int roleid)
		{
			var society = state.SocietyOf(roleid);
			if (society == null)
				return;
			var owner = state.FindRole(society.owner);
			var online = society.members.Where(id => SessionOf(id) != null).Select(state.FindRole).Where(x => x != null).ToList();
			var info = new ScSocietyInfo { hasjoin = 1, onlineroles = online.Select(x => new OnlineChatRoleInfo { roleid = x.id, name = x.name, rank = x.rank, icon = x.icon }).ToList(),
				info = new ScThirdpartySocietyInfo { id = society.id, name = society.name, notice = society.notice, ownername = owner != null ? owner.name : string.Empty,
					level = society.level, membercount = society.members.Count, capacity = society.capacity, createtime = society.createtime, icon = society.icon, flag = society.flag,
					assistant = new Dictionary<int, string>(), secretary = new Dictionary<int, string>(), commander = new Dictionary<int, string>(),
					monitor = new Dictionary<int, string>(), diplomacy = new Dictionary<int, string>() } };
			foreach (var x in online)
				SessionOf(x.id).Send(info);
		}

		FriendStatus StatusOf(Role role)
		{
			// fight type 1: in a room of friends
			return new FriendStatus { roleid = role.id, property = state.PropertyOf(role), online = SessionOf(role.id) != null, fightType = RoomOf(role.id) != null ? 1 : 0 };
		}

		static long Score(int type, ChartEntry e)
		{
			var row = e.row;
			switch (type) {
			case CHART_RANK: return ((long)e.role.rank << 32) + e.role.exp;
			case CHART_WEEKKILL: return row.weekkill;
			case CHART_MEDALS: return ((long)row.goldmedal << 40) + ((long)row.silvermedal << 20) + row.bronzemedal;
			case CHART_RESEARCH: return row.research;
			case CHART_POINTS: return row.rankpoint;
			default: return row.weekpoint;
			}
		}

		// the roles in chart order, numbered from 1; every role is on the level chart, the others need a score
		List<ChartEntry> Chart(int type, IEnumerable<Role> roles, bool all)
		{
			var list = roles.Select(x => new ChartEntry { role = x, row = state.ChartOf(x.id) })
				.Where(e => all || type == CHART_RANK || Score(type, e) > 0)
				.OrderByDescending(e => Score(type, e)).ThenBy(e => e.role.id).ToList();
			for (int i = 0; i < list.Count; ++i)
				list[i].position = i + 1;
			return list;
		}

		// page -1: the player and his friends, whole; else one page of everyone and the player's own place
		void SendChart(Session s, int type, int page)
		{
			var r = s.role;
			bool friends = page < 0;
			var entries = friends ? Chart(type, state.roles.Where(x => x.id == r.id || r.friends.Contains(x.id)), true) : Chart(type, state.roles, false);
			var me = entries.Find(e => e.role.id == r.id);
			int position = me != null ? me.position : 0;
			int myPage = me != null ? (me.position - 1) / CHART_PAGE : 0;
			int pages = friends ? (entries.Count + 49) / 50 : (entries.Count + CHART_PAGE - 1) / CHART_PAGE;
			var rows = friends ? entries : entries.Skip(page * CHART_PAGE).Take(CHART_PAGE).ToList();
			var myRow = state.ChartOf(r.id);
			switch (type) {
			case CHART_RANK: {
				var data = rows.Select(e => new RoleRankInfo { roleid = e.role.id, name = e.role.name, position = e.position, rank = e.role.rank }).ToList();
				if (friends) {
					s.Send(new ScFriendRoleRankChart { pageindex = 0, pages = pages, position = position, data = data });
				} else {
					s.Send(new ScMyRoleRank { pageindex = myPage, position = position });
					s.Send(new ScRoleRankChart { pageindex = page, pages = pages, data = data });
				}
				break;
			}
			case CHART_WEEKKILL: {
				var data = rows.Select(e => new WeekKillInfo { roleid = e.role.id, name = e.role.name, position = e.position, killnum = e.row.weekkill }).ToList();
				if (friends) {
					s.Send(new ScFriendWeekKillChart { pageindex = 0, pages = pages, position = position, data = data });
				} else {
					s.Send(new ScMyWeekKill { pageindex = myPage, position = position, killnum = myRow.weekkill, reward = myRow.reward });
					s.Send(new ScWeekKillChart { pageindex = page, pages = pages, data = data });
				}
				break;
			}
			case CHART_MEDALS: {
				var data = rows.Select(e => new RoleMedalInfo { roleid = e.role.id, name = e.role.name, position = e.position,
					goldmedal = e.row.goldmedal, silvermedal = e.row.silvermedal, bronzemedal = e.row.bronzemedal }).ToList();
				if (friends) {
					s.Send(new ScFriendRoleMedalChart { pageindex = 0, pages = pages, position = position, data = data });
				} else {
					s.Send(new ScMyRoleMedal { pageindex = myPage, position = position });
					s.Send(new ScRoleMedalChart { pageindex = page, pages = pages, data = data });
				}
				break;
			}
			case CHART_RESEARCH: {
				var data = rows.Select(e => new RoleResearchInfo { roleid = e.role.id, name = e.role.name, position = e.position, times = e.row.research }).ToList();
				if (friends) {
					s.Send(new ScFriendRoleResearchChart { pageindex = 0, pages = pages, position = position, data = data });
				} else {
					s.Send(new ScMyRoleResearch { pageindex = myPage, position = position, times = myRow.research });
					s.Send(new ScRoleResearchChart { pageindex = page, pages = pages, data = data });
				}
				break;
			}
			case CHART_POINTS: {
				var data = rows.Select(e => new RolePointInfo { roleid = e.role.id, name = e.role.name, position = e.position, rankpoint = e.row.rankpoint }).ToList();
				if (friends) {
					s.Send(new ScFriendRolePointChart { pageindex = 0, pages = pages, position = position, data = data });
				} else {
					s.Send(new ScMyRolePoint { pageindex = myPage, position = position });
					s.Send(new ScRolePointChart { pageindex = page, pages = pages, data = data });
				}
				break;
			}
			case CHART_RACE: {
				var data = rows.Select(e => new RoleRaceInfo { roleid = e.role.id, name = e.role.name, position = e.position, weekpoint = e.row.weekpoint }).ToList();
				if (friends) {
					s.Send(new ScFriendRoleRaceChart { pageindex = 0, pages = pages, position = position, rankpoint = myRow.weekpoint, data = data });
				} else {
					s.Send(new ScMyRoleRace { pageindex = myPage, position = position, rankpoint = myRow.weekpoint });
					s.Send(new ScRoleRaceChart { pageindex = page, pages = pages, data = data });
				}
				break;
			}
			}
		}
	}
}
