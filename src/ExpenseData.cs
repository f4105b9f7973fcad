using System;
using System.Collections.Generic;
using client.data;

/// <summary>
/// What the player spends during one battle: rebirth coins (item 1004) and gems for relives, and
/// the shop ammo he loads. Counted against what he had when the battle was loaded.
/// </summary>
public static class ExpenseData
{
	public const int ReliveCoinItem = 1004;

	public static event Action<int> CoinChanged;

	public static int CoinAtStart;
	public static int ReliveCoin;
	public static int ReliveGems;
	public static readonly HashSet<int> ShopAmmos = new HashSet<int>();

	public static void Collect()
	{
		Reset();
		CoinAtStart = DepotManager.GetItemCount(ReliveCoinItem);
	}

	public static void Reset()
	{
		CoinAtStart = 0;
		ReliveCoin = 0;
		ReliveGems = 0;
		ShopAmmos.Clear();
	}

	public static void CostCoin(int roleid, int coins)
	{
		ReliveCoin += coins;
		if (CoinChanged != null) CoinChanged(roleid);
	}

	public static void CostGems(int gems)
	{
		ReliveGems += gems;
	}

	public static void CatchShopAmmo(PlayerData data)
	{
		if (data != null && data.AmmoID > 0) ShopAmmos.Add(data.AmmoID);
	}
}
