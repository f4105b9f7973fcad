// Stand-in for the game server's database: everything lives in memory, seeded at start from
// GameServer.json beside the program.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
	// a line of the server list
	public class ServerLine
	{
		public int id;
		public string name;
		public int status;
		public int group;
	}

	// a line of the game's lobby
	public class Line
	{
		public int id;
		public int maxnum;
	}

	public partial class Item
	{
		public int id;
		public int count;
	}

	// an equipped item: its equip position and id
	public class Slot
	{
		public int pos;
		public int id;
	}

	public partial class Role
	{
		public int id;
		public string name;
		public int police;
		public int terrist;
		public int icon;
		public int rank = 1;
		public int exp;
		public int gold;
		public int money;
		public int diamond;
		public long createtime;
		public List<Item> items = new List<Item>();
		public List<Slot> equip = new List<Slot>();
		public List<int> friends = new List<int>();
	}

	public class Account
	{
		public string user;
		public string password;
		public int roleid;
	}

	public class Attachment
	{
		// 1 item, 2 money, 3 exp, 4 gold, 5 research points, 6 diamond (the client's icons); 7 an actor for num days
		// (0: for good), a present (the client shows it as the item of the actor's id: its Item row stands for the role)
		public int type;
		public int id;
		public int num;
	}

	public class OnlineReward
	{
		public int id;
		public int seconds;
		public int gold;
		public int bloodgem;
		public int exp;
	}

	public class Mail
	{
		public int id;
		public int to;
		public string from;
		public string title;
		public string content;
		public List<Attachment> attachments = new List<Attachment>();
		public bool read;
		// kept 30 days from its arrival (the seed's from the server's start)
		public long endtime = State.Now + 30 * 86400L;
	}

	public partial class State
	{
		public int clientVersion;
		public bool challenge;
		public int resourceVersion;
		public string region;
		public int nameMaxLength;
		public int startGold;
		public int startMoney;
		public int startDiamond;
		// what a new role owns and has equipped
		public List<Item> startItems = new List<Item>();
		public List<Slot> startEquip = new List<Slot>();
		public List<ServerLine> servers = new List<ServerLine>();
		public List<Line> lines = new List<Line>();
		public int roomMode;
		public int roomMap;
		public int roomPlayers;
		public List<Account> accounts = new List<Account>();
		public List<Role> roles = new List<Role>();
		public List<Mail> mails = new List<Mail>();
		public List<OnlineReward> onlineRewards = new List<OnlineReward>();
		public long nextOrder = 1;

		// set at start from the command line
		[System.NonSerialized] public string site;
		[System.NonSerialized] public int gamePort;
		[System.NonSerialized] public int roomPort;
		// the folder of the resource updates (versionInfo and <md5>.zip): the setting UPDATE_DIR; none, no update
		[System.NonSerialized] public string updates;

		public static State Load(string path)
		{
			var state = JsonMapper.ToObject<State>(File.ReadAllText(path));
			// the seed gives the wear left of its worn items only: the others start at their row's durability
			foreach (var r in state.roles)
				foreach (var item in r.items)
					if (item.duration == 0)
						item.duration = RoomService.Tables.Durability(item.id);
			return state;
		}

		public Account FindAccount(string user)
		{
			return accounts.Find(a => a.user == user);
		}

		public Role FindRole(int id)
		{
			return roles.Find(r => r.id == id);
		}

		public Role FindRole(string name)
		{
			return roles.Find(r => r.name == name);
		}

		public int NextRoleId()
		{
			int id = 10000;
			foreach (var r in roles)
				if (r.id >= id) id = r.id + 1;
			return id;
		}
	}
}
