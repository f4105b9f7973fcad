// Stand-in for the game's servers (DESIGN §5): the resource site (HTTP), the game server (TCP),
// the room server (TCP) and its position relay (UDP on the room's port), all on 127.0.0.1, state seeded from
// GameServer.json beside the program.
// Usage: GameServer.exe [httpPort [gamePort [roomPort]]] (ports at most 32767: the client keeps them as short)
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int[] ports = { 18080, 19101, 19102 };
			for (int i = 0; i < args.Length && i < ports.Length; ++i)
				ports[i] = int.Parse(args[i]);
			var server = Server.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.json"), ports[0], ports[1], ports[2]);
			Console.WriteLine("GameServer: site " + server.state.site + ", game 127.0.0.1:" + ports[1] + ", room 127.0.0.1:" + ports[2] + " (tcp, udp)");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}

	public partial class Server
	{
		public State state;
		public ResourceSite site;

		public static Server Start(string seed, int httpPort, int gamePort, int roomPort)
		{
			var server = new Server();
			var state = server.state = State.Load(seed);
			state.site = "http://127.0.0.1:" + httpPort;
			state.gamePort = gamePort;
			state.roomPort = roomPort;
			state.updates = Environment.GetEnvironmentVariable("UPDATE_DIR");
			server.site = new ResourceSite(state, httpPort);
			server.site.Start();
			server.StartServices(gamePort, roomPort);
			return server;
		}

		public void Stop()
		{
			site.Stop();
			StopServices();
		}

		// the game and room servers (Services.cs)
		partial void StartServices(int gamePort, int roomPort);
		partial void StopServices();
	}
}
