/*
 * Invite with a role id, name, room id and password string; Process forwards it to FightManager.
 */
namespace com.syvanex.room
{
	public class ScRoomInvite : gnet.Protocol
	{
		public int roleid;
		public string name;
		public int roomid;
		public string password;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
