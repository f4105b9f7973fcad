/*
 * Shows the weekly race leaderboard in the shared ranking panel pattern, with RACE chart requests
 * and rows scored by weekpoint. The player's own reply sets myRank and myPage and replaces the
 * score label with the server's rankpoint. Before that reply arrives, OnShow fills score and wins
 * from FightManager and shows a dash for the rank. Awake hooks the help button to the friendship
 * help page and hides the champion button.
 */
using com.syvanex.chart;
using System;

public class TeamRankPanel : BaseRankingPanel
{
	public UIButton help;
	public UIButton champion;
	public UILabel userName;
	public UILabel rank;
	public UILabel wins;
	public UILabel score;
	protected override string getShareStr (int rank)
	{
		// The rank goes into concept text 76, and the result is the only argument for text 208.
		return TextPool.Get (208, TextPool.GetConcept (76, rank));
	}

	protected override void RequestRank ()
	{
		requesting = true;
		GsServer.Instance.Send (new CsGetChart (CsGetChart.Type.RACE, isFriendOnly ? -1 : curPage));
	}
	public void OnFriendRoleRaceChart (ScFriendRoleRaceChart core)
	{
		requesting = false;
		if (!isFriendOnly)
			return;
		Ranking[] list = new Ranking[core.data.Count];
		int i = 0;
		foreach (RoleRaceInfo info in core.data) {
			list [i++] = new Ranking {
				rank = info.position,
				name = info.name,
				score = info.weekpoint.ToString (),
				roleid = info.roleid,
			};
		}
		Array.Sort (list);
		// Local paging for the friends chart: 51 entries give (51 + 49) / 50 = 2 pages, and the
		// view resets to the first page.
		totalPage = (list.Length + 50 - 1) / 50;
		curPage = 0;
		FillData (list, totalPage);
	}
	public void OnRoleRaceChart (ScRoleRaceChart core)
	{
		requesting = false;
		// Replies for a page not currently shown, or arriving in friends mode, are dropped.
		if (curPage != core.pageindex || isFriendOnly)
			return;
		Ranking[] list = new Ranking[core.data.Count];
		int i = 0;
		int meId = UserManager.GetUserId ();
		foreach (RoleRaceInfo info in core.data) {
			list [i++] = new Ranking {
				rank = info.position,
				name = info.name,
				score = info.weekpoint.ToString (),
				roleid = info.roleid,
				isMe = info.roleid == meId
			};
		}
		FillData (list, core.pages);
	}
	public void OnMyRoleRace (ScMyRoleRace core)
	{
		requesting = false;
		myRank = core.position;
		myPage = core.pageindex;
		rank.text = TextPool.Get (177, myRank <= 0 ? "-" : core.position.ToString ());
		score.text = TextPool.Get (575, core.rankpoint);
	}
	public void OnEnable ()
	{
		UserManager.MyRoleRace += OnMyRoleRace;
		UserManager.RoleRaceChart += OnRoleRaceChart;
		UserManager.FriendRoleRaceChart += OnFriendRoleRaceChart;
	}
	public override void OnDisable ()
	{
		base.OnDisable ();
		UserManager.MyRoleRace -= OnMyRoleRace;
		UserManager.RoleRaceChart -= OnRoleRaceChart;
		UserManager.FriendRoleRaceChart -= OnFriendRoleRaceChart;
	}
	public override void Awake ()
	{
		base.Awake ();
		UIEventListener.Get (help.gameObject).onClick += OnHelp;
		champion.gameObject.SetActive (false);
	}
	void OnHelp (UnityEngine.GameObject sender)
	{
		HelpDialog.Help (HelpDialog.Type.Friendship);
	}
	public override void OnShow ()
	{
		base.OnShow ();
		userName.text = UserManager.userInfo.pro.name;
		rank.text = TextPool.Get (177, "-");
		score.text = TextPool.Get (575, FightManager.MatchPoint);
		wins.text = TextPool.Get (566, FightManager.Wins);
	}
}
