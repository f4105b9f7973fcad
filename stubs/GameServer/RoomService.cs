// Stand-in for the room server: the room login (pings, then CsLogin with the token the game
// server handed out in ScLoginRoom) on TCP, and the position sync on UDP at the same port: each
// role's reports are gathered and sent on to the others of its room as ScRoleStatusSync.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.syvanex.generial;
using com.syvanex.gclient;
using com.syvanex.io;
using com.syvanex.protocol.MSG;
using gnet;

namespace GameServer
{
	public partial class RoomService : Service
	{
		public const int ERR_REFUSED = -1;
		readonly UdpClient udp;
		// token -> role id, from the game server's ScLoginRoom
		readonly Dictionary<string, int> tokens = new Dictionary<string, int>();
		// role id -> room id, and each role's last UDP address and state
		readonly Dictionary<int, int> roomOf = new Dictionary<int, int>();
		readonly Dictionary<int, IPEndPoint> addresses = new Dictionary<int, IPEndPoint>();
		readonly Dictionary<int, SRoleSync> statuses = new Dictionary<int, SRoleSync>();

		public RoomService(State state, int port) : base(state, port)
		{
			udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
		}

		public static long Now
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		}

		/// <summary>The game server's hand-over of a role to a room: the ScLoginRoom it sends.</summary>
		public ScLoginRoom Admit(int roleid, int roomid)
		{
			byte[] token = Guid.NewGuid().ToByteArray();
			tokens[Convert.ToBase64String(token)] = roleid;
			roomOf[roleid] = roomid;
			return new ScLoginRoom { token = new Octets(token), ip = "127.0.0.1", port = state.roomPort };
		}

		public new void Start()
		{
			base.Start();
			new Thread(Relay) { IsBackground = true }.Start();
		}

		protected override void Handle(Session s, Protocol p)
		{
			if (HandlePlayers(s, p)) return;
			switch (p) {
			case CsPing m:
				s.Send(new ScPingRet { servertime = Now });
				break;
			case CsLogin m: {
				int roleid;
				string key = Convert.ToBase64String(m.token.getBytes());
				if (tokens.TryGetValue(key, out roleid) && roleid == m.roleid) {
					s.role = state.FindRole(roleid);
					s.Send(new ScLoginRet { retcode = ERROR_CODE.ERR_SUCCESS });
					JoinFight(s);
				} else {
					s.Send(new ScLoginRet { retcode = ERR_REFUSED });
				}
				break;
			}
			case CsQuit m:
				if (s.role != null)
					Leave(s.role.id);
				s.client.Close();
				break;
			case Protocol _ when HandleBattle(s, p):
				break;
			default:
				Console.WriteLine("RoomServer: no answer for " + p.GetType().FullName);
				break;
			}
		}

		protected override void OnClosed(Session session)
		{
			if (session.role != null)
				Leave(session.role.id);
		}

		void Leave(int roleid)
		{
			QuitFight(roleid);
			roomOf.Remove(roleid);
			addresses.Remove(roleid);
			statuses.Remove(roleid);
		}

		void Relay()
		{
			var from = new IPEndPoint(IPAddress.Any, 0);
			while (true) {
				Protocol p;
				try {
					p = Protocol.Decode(udp.Receive(ref from));
				} catch (ObjectDisposedException) {
					return;
				} catch (Exception) {
					continue;
				}
				lock (state) {
					if (p is PlayerAnnounce a && roomOf.ContainsKey(a.roleid)) {
						addresses[a.roleid] = new IPEndPoint(from.Address, from.Port);
					} else if (p is CsRoleStatusReport r && roomOf.ContainsKey(r.roleid)) {
						addresses[r.roleid] = new IPEndPoint(from.Address, from.Port);
						statuses[r.roleid] = new SRoleSync { state = r.state, timestamp = Now };
						int room = roomOf[r.roleid];
						var sync = new ScRoleStatusSync { servertime = Now, rolestatuses = new Dictionary<int, SRoleSync> { { r.roleid, statuses[r.roleid] } } };
						byte[] frame = sync.Encode();
						foreach (var other in addresses.Where(x => x.Key != r.roleid && roomOf.TryGetValue(x.Key, out int o) && o == room))
							udp.Send(frame, frame.Length, other.Value);
					}
				}
			}
		}

		public new void Stop()
		{
			base.Stop();
			udp.Close();
		}
	}
}
