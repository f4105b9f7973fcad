/// <summary>
/// The amounts of one reward, as AccountRewardDialog shows them.
/// </summary>
public class RewardMoney
{
	public int gem;
	public int honor;
	public int gold;
	public int exp;
	public int point;
}
