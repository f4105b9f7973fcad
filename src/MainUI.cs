using UnityEngine;

/// <summary>
/// The "MainUI" scene's root: the lobby's toolbars and the role's name and money bar. The
/// navigation toolbar opens MainWindow on start; back from a robot, online or rank battle or the
/// firing range, its results show (a PvE stage's reward, a hide-and-seek fight's results).
/// </summary>
public class MainUI : MonoBehaviour
{
	public static MainUI mainUI;

	public GameObject toolbar;
	public GameObject subToolbar;
	public UILabel roleName;
	public UILabel money;
	public UILabel gem;
	public UILabel honor;

	public void Awake()
	{
		mainUI = this;
		UserManager.onAccountChange += OnAccountChange;
		UserManager.onSynAccount += Refresh;
		UserManager.onUserInfoLoaded += Refresh;
		UserManager.UserNameChanged += Refresh;
	}

	public System.Collections.IEnumerator Start()
	{
		ThirdPartyDelegate.Instance.OnStartMainUI();
		Refresh();
		// after a frame, when the toolbar has opened its window
		yield return 0;
		string results = null;
		switch (BattleManager.Type)
		{
			case BattleType.Robot: results = "RewardRobot"; break;
			case BattleType.Online:
			case BattleType.Rank:
				// a PvE stage's reward (the endless line's own), a hide-and-seek fight's, else the fight's
				if (CurrentRoom.PVEFightResult != null)
					results = CurrentRoom.lineid == FightManager.EndlessLine ? "EndlessReward" : "PVERewardDialog";
				else if (CurrentRoom.HideFightResult != null)
					results = "SeekRewardDialog";
				else
					results = "Reward";
				break;
			case BattleType.Range: results = "ScoreDialog"; break;
		}
		if (results != null)
		{
			BattleManager.Type = BattleType.None;
			DialogMgr.queueDialog(results);
		}
	}

	public void OnDestroy()
	{
		UserManager.onAccountChange -= OnAccountChange;
		UserManager.onSynAccount -= Refresh;
		UserManager.onUserInfoLoaded -= Refresh;
		UserManager.UserNameChanged -= Refresh;
		if (mainUI == this)
			mainUI = null;
	}

	/// <summary>
	/// Shows or hides the navigation toolbar and the secondary toolbar of full-screen windows.
	/// </summary>
	public void SetToolbarEnableStates(bool toolbarEnabled, bool subToolbarEnabled)
	{
		NGUITools.SetActive(toolbar, toolbarEnabled);
		NGUITools.SetActive(subToolbar, subToolbarEnabled);
	}

	private void OnAccountChange(int money, int gold, int diamond)
	{
		Refresh();
	}

	private void Refresh()
	{
		roleName.text = UserManager.UserName;
		money.text = UserManager.GetMoney().ToString();
		gem.text = UserManager.GetGem().ToString();
		honor.text = UserManager.GetHornor().ToString();
	}
}
