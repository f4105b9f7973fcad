/*
 * Shows the medal leaderboard in the same request-and-reply pattern as the other ranking panels.
 * RequestRank sends a MEDALS chart request, and the three UserManager handlers build Ranking rows
 * whose score joins the gold, silver and bronze counts with slashes, such as "3/1/0". The player's
 * own reply sets myRank and myPage for the base panel and shows the medal total from the local
 * profile. OnShow starts a coroutine that loads the player's rank icon and name.
 */
using com.syvanex.chart;
using System;
using System.Collections;
using System.Text;

public class MedalRankingPanel : BaseRankingPanel
{
	public UILabel rank; //我的奖牌排名
	public UILabel total; //奖牌总数
	public UITexture icon; //等级图标
	public UILabel userName;//用户名
	protected override string getShareStr (int rank)
	{
		return TextPool.Get(208, TextPool.Get(210), rank);
	}
	protected override void RequestRank ()
	{
		requesting = true;
		// -1 requests the full friends list instead of one world page.
		GsServer.Instance.Send (new CsGetChart (CsGetChart.Type.MEDALS, isFriendOnly ? -1 : curPage));
	}
	public void onScFriendRoleMedalChart (ScFriendRoleMedalChart core)
	{
		requesting = false;
		if (!isFriendOnly)
			return;
		Ranking[] list = new Ranking[core.data.Count];
		int i = 0;
		foreach (RoleMedalInfo info in core.data) {
			StringBuilder builder = new StringBuilder ();
			builder.Append (info.goldmedal).Append ('/').Append (info.silvermedal).Append ('/').Append (info.bronzemedal);
			list [i++] = new Ranking {
				rank = info.position,
				name = info.name,
				score = builder.ToString (),
				roleid = info.roleid,
			};
		}
		Array.Sort (list);
		// Friends are paged locally at 50 rows per page: 101 entries give (101 + 49) / 50 = 3
		// pages.
		totalPage = (list.Length + 50 - 1) / 50;
		curPage = 0;
		FillData (list, totalPage);
	}

	public void onScRoleMedalChart (ScRoleMedalChart core)
	{
		requesting = false;
		// Drops replies for a page that is no longer shown, and any world reply while in friends
		// mode.
		if (curPage != core.pageindex || isFriendOnly)
			return;
		Ranking[] list = new Ranking[core.data.Count];
		int i = 0;
		int meId = UserManager.GetUserId ();
		foreach (RoleMedalInfo info in core.data) {
			StringBuilder builder = new StringBuilder ();
			builder.Append (info.goldmedal).Append ('/').Append (info.silvermedal).Append ('/').Append (info.bronzemedal);
			list [i++] = new Ranking {
				name = info.name,
				rank = info.position,
				score = builder.ToString (),
				roleid = info.roleid,
				isMe = info.roleid == meId
			};
		}
		FillData (list, core.pages);
	}

	public void onScMyRoleMedal (ScMyRoleMedal core)
	{
		requesting = false;
		myRank = core.position;
		rank.text = TextPool.Get (177, myRank <= 0 ? "-" : core.position.ToString ());
		MetalCount matelCount = UserManager.GetMetalCount (UserManager.userInfo.pro.medals);
		// The total adds the three counts that GetMetalCount derives from the profile's medals
		// value, not anything in the server reply.
		total.text = TextPool.Get (180, matelCount.gold + matelCount.silver + matelCount.tong);
		myPage = core.pageindex;
	}

	public void OnEnable ()
	{
		UserManager.onScMyRoleMedal += onScMyRoleMedal;
		UserManager.onScRoleMedalChart += onScRoleMedalChart;
		UserManager.onScFriendRoleMedalChart += onScFriendRoleMedalChart;
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		UserManager.onScMyRoleMedal -= onScMyRoleMedal;
		UserManager.onScRoleMedalChart -= onScRoleMedalChart;
		UserManager.onScFriendRoleMedalChart -= onScFriendRoleMedalChart;
	}

	public override void OnShow ()
	{
		base.OnShow ();
		StartCoroutine (ShowDetail ());
	}
	
	IEnumerator ShowDetail ()
	{
		int level = UserManager.userInfo.pro.rank;
		string rankPath = CsRankMgr.instance.getRankIconPath (level);
		yield return WindowMgr.current.loader.Load (rankPath);
		UnityEngine.Texture2D texture = AssetLoader.getResource<UnityEngine.Texture2D> (rankPath);
		// The icon and name labels are optional here and are only set when assigned.
		if (icon != null) {
			icon.mainTexture = texture;
		}
		if (userName != null) {
			userName.text = UserManager.userInfo.pro.name;
		}
	}

}
