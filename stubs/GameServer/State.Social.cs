// Stand-in for the game server's database, social part: chart figures, friend requests, clans, league teams and seasons.
using System.Collections.Generic;

namespace GameServer
{
	// an item a role fights with, in the slot of the client's equip map (11 main, 12 vice, 31 head...)
	public class EquipSlot
	{
		public int slot;
		public int id;
	}

	// a role's figures in the charts and its record card; a role with no row has zeros
	public class ChartRow
	{
		public int roleid;
		public int weekkill;
		public int killnum;
		public int headshots;
		public int deaths;
		public int goldmedal;
		public int silvermedal;
		public int bronzemedal;
		public int research;
		public int rankpoint;
		public int ranknum;
		public int rankwin;
		public int weekpoint;
		// 0 until the week's kill reward is taken
		public int reward;
		public List<EquipSlot> equip = new List<EquipSlot>();
	}

	public class FriendRequest
	{
		public int from;
		public int to;
	}

	public class Praise
	{
		public int from;
		public int to;
		public long time;
	}

	public class Society
	{
		public int id;
		public string name;
		public string notice;
		public int owner;
		public int level;
		public int capacity;
		public long createtime;
		public int icon;
		public int flag;
		public List<int> members = new List<int>();
		// roles asking to join, for the owner to answer
		public List<int> requests = new List<int>();
	}

	public class LeagueTeam
	{
		public int id;
		public string name;
		public int icon;
		public string qq;
		public string phone;
		public string wechat;
		public int createtime;
		// the captain first
		public List<int> members = new List<int>();
		public int point;
		public int streak;
		// 0 once the captain has signed the team up for the qualifier, 1 before
		public int issign = 1;
		public int leftfightnum;
		public List<int> checkin = new List<int>();
		// 1 once the captain has sent the substitutes
		public int canback;
		public List<int> candidates = new List<int>();
		// substitutes who accepted, until the captain sends them
		public List<int> pendingCandidates = new List<int>();
		// roles asking to join, for the captain to answer
		public List<int> applicants = new List<int>();
	}

	// a team as the records of a past season keep it (its place is its index)
	public class LeagueRecord
	{
		public int id;
		public string name;
		public int icon;
		public string qq;
		public string phone;
		public string wechat;
		public List<string> members = new List<string>();
	}

	public class LeagueSeason
	{
		public int season;
		public int finalfighttime;
		public int firstwin;
		public int secondwin;
		public List<LeagueRecord> records = new List<LeagueRecord>();
	}

	// a pairing of the season's bracket; stage is the client's stage flag (1, 2, 4, 8, 16)
	public class LeaguePair
	{
		public int stage;
		public int teama;
		public int teamb;
		public int starttime;
	}

	public partial class State
	{
		public List<ChartRow> chartRows = new List<ChartRow>();
		public List<FriendRequest> friendRequests = new List<FriendRequest>();
		public List<Praise> praises = new List<Praise>();
		public List<Society> societies = new List<Society>();
		public int leagueCapacity;
		public int leagueFights;
		// the season now, its stage (the client's curstatus) and the seconds to the stage's time; the day's prize of a league fight's winners
		public int leagueSeason;
		public int leagueStatus;
		public int leagueStageSeconds;
		public Prize leaguePrize;
		public List<LeagueTeam> leagueTeams = new List<LeagueTeam>();
		public List<LeagueSeason> leagueSeasons = new List<LeagueSeason>();
		public List<LeaguePair> leaguePairs = new List<LeaguePair>();
		public int watchMax;

		public ChartRow ChartOf(int roleid)
		{
			return chartRows.Find(x => x.roleid == roleid) ?? new ChartRow { roleid = roleid };
		}

		/// <summary>The role's medals by the Medal table's ids (1 gold, 2 silver, 3 bronze), from his chart row.</summary>
		public Dictionary<int, int> MedalsOf(int roleid)
		{
			var row = ChartOf(roleid);
			return new Dictionary<int, int> { { 1, row.goldmedal }, { 2, row.silvermedal }, { 3, row.bronzemedal } };
		}

		public com.syvanex.user.Property PropertyOf(Role r)
		{
			return new com.syvanex.user.Property { roleid = r.id, name = r.name, rank = r.rank, iconid = r.icon, createtime = r.createtime, medals = MedalsOf(r.id) };
		}

		public Society SocietyOf(int roleid)
		{
			return societies.Find(x => x.members.Contains(roleid));
		}

		public LeagueTeam LeagueTeamOf(int roleid)
		{
			return leagueTeams.Find(x => x.members.Contains(roleid));
		}

		// a new team's id: above every team's, recorded or paired, so an old record never names it
		public int NextLeagueTeamId()
		{
			int id = 1;
			foreach (var t in leagueTeams)
				if (t.id >= id) id = t.id + 1;
			foreach (var s in leagueSeasons)
				foreach (var t in s.records)
					if (t.id >= id) id = t.id + 1;
			foreach (var p in leaguePairs)
				id = System.Math.Max(id, System.Math.Max(p.teama, p.teamb) + 1);
			return id;
		}
	}
}
