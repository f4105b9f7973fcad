/// <summary>
/// One entry of the recharge list: what is paid, what it gives and its marks.
/// </summary>
public class RechargeInfo
{
	public int id;
	public int payValue;
	public int destValue;
	public int destGift;
	public int hot;
	public int isDouble;
}
