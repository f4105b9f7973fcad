using System.Collections;
using UnityEngine;

/// <summary>
/// The recharge window: the gem recharge panel or the honor exchange panel, by tab.
/// </summary>
public class RechargeWindow : Window
{
	public enum Tab
	{
		Recharge,
		ExchangeHonor,
	}

	public Tab tab;
	public GameObject rechargePanel;
	public GameObject exchangeHonorPanel;

	protected override IEnumerator RenderTask()
	{
		NGUITools.SetActive(rechargePanel, tab == Tab.Recharge);
		NGUITools.SetActive(exchangeHonorPanel, tab == Tab.ExchangeHonor);
		yield break;
	}
}
