using client;
using client.data;
using com.syvanex.data;

/// <summary>
/// The price of a PvE relive: one rebirth coin more, or the reborn price in gems more, for each
/// death so far.
/// </summary>
public class ReliveMoney
{
	public int coins;
	public int gems;

	public static ReliveMoney From(int roleid)
	{
		PlayerData data = DataPool.GetPlayerData(roleid);
		int times = data != null ? System.Math.Max(1, data.deathtimes) : 1;
		Price price = GameData.instance.getPrice(BattleDeath.Reborn_Price_ID);
		return new ReliveMoney { coins = times, gems = (price != null ? price.gem : 0) * times };
	}
}
