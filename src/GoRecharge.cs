using UnityEngine;

/// <summary>
/// Tells the player to recharge; yes opens the recharge window.
/// </summary>
public class GoRecharge : Dialog
{
	public UILabel content;

	void onYes(GameObject sender)
	{
		DialogMgr.Hide(this);
		RechargeManager.GoRecharge(false);
	}

	void onNo(GameObject sender)
	{
		DialogMgr.Hide(this);
	}
}
