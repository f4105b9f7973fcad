using System.Collections;
using UnityEngine;

/// <summary>
/// The recharge window: the gem recharge panel or the honor exchange panel, by tab. Each panel
/// lists its offers (RechargeManager's tables); the tab buttons switch between them.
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
	public GameObject rechargeTab;
	public GameObject exchangeHonorTab;
	public RechargeList gems;
	public RechargeList honors;

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(rechargeTab).onClick += OnRechargeTab;
		UIEventListener.Get(exchangeHonorTab).onClick += OnExchangeHonorTab;
	}

	void OnRechargeTab(GameObject go)
	{
		tab = Tab.Recharge;
		StartCoroutine(Render());
	}

	void OnExchangeHonorTab(GameObject go)
	{
		tab = Tab.ExchangeHonor;
		StartCoroutine(Render());
	}

	protected override IEnumerator RenderTask()
	{
		NGUITools.SetActive(rechargePanel, tab == Tab.Recharge);
		NGUITools.SetActive(exchangeHonorPanel, tab == Tab.ExchangeHonor);
		RechargeList list = tab == Tab.Recharge ? gems : honors;
		list.SetDataSouce(tab == Tab.Recharge ? RechargeManager.rechargeGems : RechargeManager.rechargeHonor);
		yield return StartCoroutine(list.RenderTask());
	}
}
