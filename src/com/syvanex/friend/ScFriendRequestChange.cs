/*
 * A gnet.Protocol message with a FriendStatus and an added flag; Process forwards it to
 * FriendManager.Response.
 */
namespace com.syvanex.friend
{
	public class ScFriendRequestChange : gnet.Protocol
	{
		public FriendStatus status;
		public bool added;

		public override void Process()
		{
			FriendManager.Response(this);
		}
	}
}
