// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAVirtualCurrency).
// Nothing is sent anywhere: the session state and the events the client reports are kept in memory.
using System.Collections.Generic;

public static class TalkingDataGA
{
	public static bool sessionStarted;
	public static string appId;
	public static string channelId;
	public static readonly List<KeyValuePair<string, object>> events = new List<KeyValuePair<string, object>>();

	public static void OnStart(string appID, string channelID)
	{
		appId = appID;
		channelId = channelID;
		sessionStarted = true;
	}

	public static void OnEnd()
	{
		sessionStarted = false;
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		events.Add(new KeyValuePair<string, object>(actionId, parameters));
	}

	// Called with a single value in place of a dictionary.
	public static void OnEvent(string actionId, string value)
	{
		events.Add(new KeyValuePair<string, object>(actionId, value));
	}
}

public class TDGAAccount
{
	public static TDGAAccount current;

	public string accountId;
	public string accountName;
	public int level;
	public string gameServer;

	public static TDGAAccount SetAccount(string accountId)
	{
		current = new TDGAAccount { accountId = accountId };
		return current;
	}

	public void SetLevel(int level)
	{
		this.level = level;
	}

	public void SetGameServer(string gameServer)
	{
		this.gameServer = gameServer;
	}

	public void SetAccountName(string accountName)
	{
		this.accountName = accountName;
	}
}

public static class TDGAVirtualCurrency
{
	// Orders requested and not yet reported paid, by order id.
	public static readonly Dictionary<string, string> pendingOrders = new Dictionary<string, string>();
	public static readonly List<string> paidOrders = new List<string>();

	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		pendingOrders[orderId] = iapId;
	}

	public static void OnChargeSuccess(string orderId)
	{
		pendingOrders.Remove(orderId);
		paidOrders.Add(orderId);
	}
}
