namespace com.syvanex.chat
{
	public class ChatMessageInTeam : gnet.Protocol
	{
		public int roomid;
		public int roleid;
		public string message;

		public ChatMessageInTeam(int roomid, int roleid, string message)
		{
			this.roomid = roomid;
			this.roleid = roleid;
			this.message = message;
		}
	}
}
