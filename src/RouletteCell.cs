using com.syvanex.data;
using UnityEngine;

/// <summary>
/// One prize cell of a roulette plate. Waiting holds popups while a spin plays.
/// </summary>
public class RouletteCell : MonoBehaviour
{
	public static bool Waiting;

	public int lotteryid;
	public UILabel amount;
	public GameObject lit;
	public GameObject finished;

	public void Refresh()
	{
		GemLottery lottery = GameData.instance.GetGemLottery(lotteryid);
		amount.text = lottery == null ? string.Empty : (lottery.itemNum > 0 ? lottery.itemNum : lottery.gem + lottery.gold + lottery.honor).ToString();
	}
}
