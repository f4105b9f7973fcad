// Stand-in for the game server (TCP): the login, role creation and the role's state, and an answer
// for each request the client sends, computed from the server's state and the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using com.syvanex.io;
using com.syvanex.login;
using com.syvanex.user;
using gnet;

namespace GameServer
{
	public partial class GameService : Service
	{
		// login refused: unknown role on reconnect, wrong password
		public const int ERR_REFUSED = -1;
		public const int CREATE_OK = 0, CREATE_NAME_TAKEN = 1, CREATE_NAME_INVALID = 5;

		readonly RoomService room;

		public GameService(State state, int port, RoomService room) : base(state, port)
		{
			this.room = room;
			// The client drops a silent connection after 50 seconds; it answers each KeepAlive.
			new Thread(() => {
				while (true) {
					Thread.Sleep(15000);
					lock (state)
						foreach (var s in sessions)
							if (s.account != null)
								s.Send(new com.syvanex.common.KeepAlive());
				}
			}) { IsBackground = true }.Start();
		}

		protected override void OnClosed(Session session)
		{
			if (session.role != null) {
				Leave(session.role.id);
				SyncFriendStatus(session.role);
				SyncSociety(session.role.id);
			}
		}

		protected override void OnConnected(Session session)
		{
			if (state.challenge) {
				session.nonce = Guid.NewGuid().ToByteArray();
				session.Send(new Challenge { nonce = new Octets(session.nonce), blkickuser = 0 });
			}
		}

		static string Text(Octets o)
		{
			return o == null ? string.Empty : Encoding.UTF8.GetString(o.getBytes());
		}

		protected override void Handle(Session s, Protocol p)
		{
			switch (p) {
			case CsAuanyLogin m:
				Login(s, Text(m.account), Text(m.token));
				break;
			case Response m:
				// the challenged account: remembered until the role logs in with CsLogin
				if (state.FindAccount(Text(m.identity)) is Account known && known.password != Text(m.response)) {
					s.Send(new ScLoginRet { retcode = ERR_REFUSED, reserved = new Octets() });
					break;
				}
				s.Send(new KeyExchange(new Octets(s.nonce ?? new byte[0]), 0));
				break;
			case KeyExchange m:
				if (s.nonce != null && m.nonce.getBytes().SequenceEqual(s.nonce))
					s.Send(new OnlineAnnounce());
				break;
			case CsLogin m:
				Login(s, m.username, m.password);
				break;
			case CsReconnectLogin m:
				Reconnect(s, m.roleid);
				break;
			case CsCreateRole m:
				CreateRole(s, m);
				break;
			case com.syvanex.common.KeepAlive m:
				break;
			default:
				if (s.role == null || !(HandleRole(s, p) || HandleRoom(s, p) || HandleShop(s, p) || HandleSocial(s, p) || HandleLeague(s, p)))
					Console.WriteLine("GameServer: no answer for " + p.GetType().FullName);
				break;
			}
		}

		void Login(Session s, string user, string password)
		{
			var account = state.FindAccount(user);
			if (account == null) {
				// a new account is opened by its first login
				account = new Account { user = user, password = password };
				state.accounts.Add(account);
			} else if (account.password != password) {
				s.Send(new ScLoginRet { retcode = ERR_REFUSED, reserved = new Octets() });
				return;
			}
			s.account = account;
			if (account.roleid == 0) {
				s.Send(new ScLoginRet { retcode = ERROR_CODE.ERR_RECONNEXIST, reserved = new Octets() });
				return;
			}
			EnterGame(s, state.FindRole(account.roleid));
		}

		void Reconnect(Session s, int roleid)
		{
			var account = state.accounts.Find(a => a.roleid == roleid && roleid != 0);
			if (account == null) {
				s.Send(new ScLoginRet { retcode = ERR_REFUSED, reserved = new Octets() });
				return;
			}
			s.account = account;
			EnterGame(s, state.FindRole(roleid));
		}

		void CreateRole(Session s, CsCreateRole m)
		{
			if (s.account == null || s.account.roleid != 0)
				return;
			string name = m.name;
			int result = CheckName(name);
			s.Send(new ScCreateRole { result = result });
			if (result != CREATE_OK)
				return;
			var role = new Role {
				id = state.NextRoleId(), name = name, police = m.police, terrist = m.terrist, icon = m.sex,
				gold = state.startGold, money = state.startMoney, diamond = state.startDiamond,
				createtime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				items = state.startItems.Select(i => new Item { id = i.id, count = i.count, duration = i.duration > 0 ? i.duration : RoomService.Tables.Durability(i.id) }).ToList(),
				equip = state.startEquip.Select(e => new Slot { pos = e.pos, id = e.id }).ToList()
			};
			state.roles.Add(role);
			s.account.roleid = role.id;
			EnterGame(s, role);
		}

		// a role's name: not empty, at most nameMaxLength characters, no blanks or control characters, not taken
		int CheckName(string name)
		{
			if (string.IsNullOrEmpty(name) || name.Length > state.nameMaxLength || name.Any(c => char.IsWhiteSpace(c) || char.IsControl(c)))
				return CREATE_NAME_INVALID;
			return state.FindRole(name) != null ? CREATE_NAME_TAKEN : CREATE_OK;
		}

		// The login is done: the client goes on to the lobby and gets the role's state.
		void EnterGame(Session s, Role role)
		{
			s.role = role;
			s.loginTime = DateTime.UtcNow;
			s.Send(new ScLoginRet { retcode = ERROR_CODE.ERR_SUCCESS, reserved = new Octets() });
			SendRole(s);
			s.Send(new ScFreshmanProgress { progress = role.freshman });
			SendOnlineReward(s);
			SendShop(s);
			SendFriends(s);
			SendLeague(s);
			SyncFriendStatus(role);
			SyncSociety(role.id);
			SendLines(s);
			s.Send(new openau.ServerIDResponse());
		}

		void SendRole(Session s)
		{
			var r = s.role;
			s.Send(new ScUserInfo { roleid = r.id, property = state.PropertyOf(r) });
			SendAccount(s);
			SendDepot(s);
		}

		// the role's items, and its equipment with the actors of its two sides (owned for good)
		void SendDepot(Session s)
		{
			var r = s.role;
			var actors = r.actors.ToDictionary(a => a.id, a => a.desttime);
			foreach (int a in new[] { r.police, r.terrist })
				if (a != 0)
					actors[a] = 0;
			s.Send(new com.syvanex.item.ScItemList {
				items = r.items.Select(i => new com.syvanex.item.Item { id = i.id, subcount = i.count, duration = i.duration, desttime = i.desttime }).ToList(),
				subjoins = new List<com.syvanex.item.SubjoinInfo>() });
			s.Send(new com.syvanex.equip.ScEquipInfo {
				equips = new List<com.syvanex.equip.Equip> { new com.syvanex.equip.Equip { equipmap = r.equip.ToDictionary(e => e.pos, e => e.id) } },
				actors = actors,
				sideactors = new Dictionary<int, int> { { client.data.Sides.ALLIANCE, r.police }, { client.data.Sides.REBEL, r.terrist } } });
		}

		void SendAccount(Session s)
		{
			s.Send(new ScAcountSync { gold = s.role.gold, money = s.role.money, diamond = s.role.diamond });
			// the exp gained raises the rank
			if (state.RaiseRank(s.role))
				s.Send(new ScUserInfo { roleid = s.role.id, property = state.PropertyOf(s.role) });
		}
	}
}
