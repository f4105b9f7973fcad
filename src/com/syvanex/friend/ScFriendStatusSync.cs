/*
 * A gnet.Protocol message carrying one FriendStatus; Process forwards it to
 * FriendManager.Response.
 */
namespace com.syvanex.friend
{
	public class ScFriendStatusSync : gnet.Protocol
	{
		public FriendStatus status;

		public override void Process()
		{
			FriendManager.Response(this);
		}
	}
}
