/*
 * A gnet.Protocol message with FriendStatus lists for friends and requests; Process forwards it to
 * FriendManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.friend
{
	public class ScFriendList : gnet.Protocol
	{
		public List<FriendStatus> friends;
		public List<FriendStatus> requests;

		public override void Process()
		{
			FriendManager.Response(this);
		}
	}
}
