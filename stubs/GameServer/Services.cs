// Stand-in for the game's servers: starts the game server and the room server (see Program.cs).
namespace GameServer
{
	public partial class Server
	{
		public GameService game;
		public RoomService room;

		partial void StartServices(int gamePort, int roomPort)
		{
			com.syvanex.gclient.CodecManager.Init();
			room = new RoomService(state, roomPort);
			room.Start();
			game = new GameService(state, gamePort, room);
			game.Start();
		}

		partial void StopServices()
		{
			game.Stop();
			room.Stop();
		}
	}
}
