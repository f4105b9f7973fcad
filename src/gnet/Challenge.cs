using com.syvanex.io;

namespace gnet
{
	/// <summary>The game server's first word on a new connection; answered with a Response.</summary>
	public class Challenge : Protocol
	{
		public Octets nonce;
		public int blkickuser;

		public override void Process()
		{
			GsServer.Instance.HandleChallenge(this);
		}
	}
}
