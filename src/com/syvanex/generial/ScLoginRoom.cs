using com.syvanex.io;

namespace com.syvanex.generial
{
	public class ScLoginRoom : gnet.Protocol
	{
		public Octets token;
		public string ip;
		public int port;

		public override void Process()
		{
			RoomServer.Instance.SetLoginInfo(this);
			// the room's fight starts: the client loads the room's map (online), then logs into the room
			Status.online = true;
			ClientManager.LoadLevelAsync();
		}
	}
}
