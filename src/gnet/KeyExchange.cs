using com.syvanex.io;

namespace gnet
{
	/// <summary>Sent by the game server after the Response; the client echoes it back.</summary>
	public class KeyExchange : Protocol
	{
		public Octets nonce;
		public int blkickuser;

		public KeyExchange() { }

		public KeyExchange(Octets nonce, int blkickuser)
		{
			this.nonce = nonce;
			this.blkickuser = blkickuser;
		}

		public override void Process()
		{
			GsServer.Instance.HandleKeyExchange(this);
		}
	}
}
