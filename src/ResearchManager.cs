using com.syvanex.equip;

/// <summary>
/// Research parts: how many of a part the depot holds, and buying one.
/// </summary>
public static class ResearchManager
{
	public static int GetPartCount(int partid)
	{
		return DepotManager.GetItemCount(partid);
	}

	public static void BuyParts(int partid)
	{
		GsServer.Instance.Send(new CsBuyParts(partid));
	}
}
