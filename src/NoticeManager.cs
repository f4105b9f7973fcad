/// <summary>
/// Shows the server's rolling messages (broadcasts, rare prizes won by others) as they arrive.
/// </summary>
public static class NoticeManager
{
	public static void Initialize()
	{
		UserManager.rollingMessageReceived -= OnRollingMessage;
		UserManager.rollingMessageReceived += OnRollingMessage;
	}

	static void OnRollingMessage(string message)
	{
		Callboard.Show(message);
	}
}
