/*
 * Team chat message built with room, role and text; when one arrives, Process hands it to
 * FightManager.Response.
 */
namespace com.syvanex.chat
{
	public class ChatMessageInTeam : gnet.Protocol
	{
		public int roomid;
		public int roleid;
		public string content;

		public ChatMessageInTeam(int roomid, int roleid, string content)
		{
			this.roomid = roomid;
			this.roleid = roleid;
			this.content = content;
		}

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
