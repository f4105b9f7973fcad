namespace gnet
{
	/// <summary>The game server's word that the account is online; the client then logs in its role.</summary>
	public class OnlineAnnounce : Protocol
	{
		public override void Process()
		{
			GsServer.Instance.HandleOnlineAnnouse(this);
		}
	}
}
