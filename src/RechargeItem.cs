using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One offer of the recharge window: what it gives, its gift and its price. Buy recharges a gem
/// offer (its price in money) or exchanges gems for an honor offer.
/// </summary>
public class RechargeItem : BaseListItem<RechargeInfo>
{
	public UILabel value;
	public UILabel gift;
	public UILabel price;
	public UIButton buy;

	public override void Awake()
	{
		UIEventListener.Get(buy.gameObject).onClick += OnBuy;
	}

	protected override IEnumerator RenderTask()
	{
		value.text = data.destValue.ToString(CultureInfo.InvariantCulture);
		gift.text = data.destGift > 0 ? "+" + data.destGift.ToString(CultureInfo.InvariantCulture) : string.Empty;
		// gem offers cost money in cents (as TriggerBuy charges them), honor offers gems
		int cost = IsGem ? data.payValue / 100 : data.payValue;
		price.text = cost.ToString(CultureInfo.InvariantCulture);
		yield break;
	}

	bool IsGem
	{
		get { return Array.IndexOf(RechargeManager.rechargeGems, data) >= 0; }
	}

	void OnBuy(GameObject go)
	{
		int gem = Array.IndexOf(RechargeManager.rechargeGems, data);
		if (gem >= 0)
			RechargeManager.Recharge(gem);
		else
			RechargeManager.ExchangeHonor(Array.IndexOf(RechargeManager.rechargeHonor, data));
	}
}
