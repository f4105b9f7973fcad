using System.Collections;
using UnityEngine;

/// <summary>
/// The "GetPrize" dialog: the amounts of a reward, each line hidden when it is nothing.
/// </summary>
public class AccountRewardDialog : BaseRewardDialog<RewardMoney>
{
	public UILabel gem;
	public UILabel honor;
	public UILabel gold;
	public UILabel exp;
	public UILabel point;

	protected override IEnumerator PrepareResources()
	{
		yield break;
	}

	protected override void Draw()
	{
		RewardMoney money = curData;
		if (money == null)
			return;
		Show(gem, money.gem);
		Show(honor, money.honor);
		Show(gold, money.gold);
		Show(exp, money.exp);
		Show(point, money.point);
	}

	private static void Show(UILabel label, int amount)
	{
		label.gameObject.SetActive(amount > 0);
		label.text = "x" + amount;
	}
}
