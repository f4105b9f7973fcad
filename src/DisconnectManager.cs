/// <summary>
/// Watches the room connection while a battle level is loaded: a failed room login or a lost
/// connection closes the battle.
/// </summary>
public static class DisconnectManager
{
	private static bool attached;

	public static void Attach()
	{
		if (attached) return;
		attached = true;
		RoomServer.Instance.LoginFailed += ClientManager.OnLoginFailed;
		RoomServer.Instance.ConnectionLost += OnConnectionLost;
	}

	public static void Detach()
	{
		if (!attached) return;
		attached = false;
		RoomServer.Instance.LoginFailed -= ClientManager.OnLoginFailed;
		RoomServer.Instance.ConnectionLost -= OnConnectionLost;
	}

	static void OnConnectionLost(bool serverClose, ConnectionServer.State state)
	{
		if (Status.online && Status.InBattle)
		{
			ClientManager.CloseFight();
		}
	}
}
