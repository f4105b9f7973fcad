/*
 * Shows the points leaderboard in the shared ranking panel pattern. RequestRank asks for a POINTS
 * chart page, or for the whole friends chart with -1, and the UserManager handlers turn
 * RolePointInfo entries into Ranking rows scored by rankpoint. OnShow fills the player's name,
 * match count and points from local stats, and shows a dash for the rank until OnMyRolePoint
 * supplies the real position.
 */
using System;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.user;
using com.syvanex.chart;

public class ScoreRankingPanel : BaseRankingPanel
{
	public UILabel userName;
	public UILabel userRank;
	public UILabel times;
	public UILabel score;

	protected override string getShareStr (int rank)
	{
		return TextPool.Get (208, TextPool.GetConcept (29), rank);
	}

	protected override void RequestRank ()
	{
		requesting = true;
		GsServer.Instance.Send (new CsGetChart (CsGetChart.Type.POINTS, isFriendOnly ? -1 : curPage));
	}

	public void OnFriendRolePointChart (ScFriendRolePointChart core)
	{
		requesting = false;
		// Friends data is discarded if the panel has already left friends mode.
		if (!isFriendOnly)
			return;
		Ranking[] list = new Ranking[core.data.Count];
		int i = 0;
		foreach (RolePointInfo info in core.data) {
			list [i++] = new Ranking {
				rank = info.position,
				name = info.name,
				score = info.rankpoint.ToString (),
				roleid = info.roleid,
			};
		}
		Array.Sort (list);
		// Friends rows are sorted by position and paged 50 at a time; 50 entries give exactly one
		// page.
		totalPage = (list.Length + 50 - 1) / 50;
		curPage = 0;
		FillData (list, totalPage);
	}

	public void OnRolePointChart (ScRolePointChart core)
	{
		requesting = false;
		// A reply for another page, or any world reply in friends mode, is stale.
		if (curPage != core.pageindex || isFriendOnly)
			return;
		Ranking[] list = new Ranking[core.data.Count];
		int i = 0;
		int meId = UserManager.GetUserId ();
		foreach (RolePointInfo info in core.data) {
			list [i++] = new Ranking {
				rank = info.position,
				name = info.name,
				score = info.rankpoint.ToString (),
				roleid = info.roleid,
				isMe = info.roleid == meId
			};
		}
		FillData (list, core.pages);
	}

	public void OnMyRolePoint (ScMyRolePoint core)
	{
		requesting = false;
		myRank = core.position;
		// A position of zero or less is shown as a dash.
		userRank.text = TextPool.Get (177, myRank > 0 ? core.position.ToString () : "-");
		//用户的排名要根据当前分页数
		myPage = core.pageindex;
	}

	public void OnEnable ()
	{
		UserManager.MyRolePoint += OnMyRolePoint;
		UserManager.RolePointChart += OnRolePointChart;
		UserManager.FriendRolePointChart += OnFriendRolePointChart;
	}
	
	public override void OnDisable ()
	{
		base.OnDisable ();
		UserManager.MyRolePoint -= OnMyRolePoint;
		UserManager.RolePointChart -= OnRolePointChart;
		UserManager.FriendRolePointChart -= OnFriendRolePointChart;
	}

	public override void OnShow ()
	{
		base.OnShow ();
		if (userName != null) {
			userName.text = UserManager.userInfo.pro.name;
		}
		if (userRank != null) {
			userRank.text = TextPool.Get (177, new object[]{ "-" });
		}

		if (times != null) {
			times.text = TextPool.Get (428, UserManager.fightStat.ranknum);
		}
		if (score != null) {
			score.text = TextPool.Get (429, UserManager.fightStat.rankpoint);
		}
	}
}
