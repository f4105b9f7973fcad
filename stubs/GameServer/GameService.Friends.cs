// Stand-in for the game server: the friend list a role gets after its login (its friends, and the requests waiting for it),
// and its online friends told when it comes online or goes.
using System.Linq;
using com.syvanex.friend;

namespace GameServer
{
	public partial class GameService
	{
		void SendFriends(Session s)
		{
			var r = s.role;
			s.Send(new ScFriendList {
				friends = r.friends.Select(state.FindRole).Where(x => x != null).Select(StatusOf).ToList(),
				requests = state.friendRequests.Where(x => x.to == r.id).Select(x => state.FindRole(x.from)).Where(x => x != null).Select(StatusOf).ToList() });
		}

		void SyncFriendStatus(Role r)
		{
			var status = StatusOf(r);
			foreach (int id in r.friends)
				SessionOf(id)?.Send(new ScFriendStatusSync { status = status });
		}
	}
}
