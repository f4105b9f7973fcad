/*
 * Fills a ranking panel for chart 4 from server replies. A request goes out, and global pages, the
 * friend list and the player's own position come back as UserManager events. Those events are
 * subscribed only while the panel is enabled. Each reply clears the requesting flag. The two list
 * handlers drop replies that don't match the current mode, so a late global page can't overwrite
 * the friend view or the reverse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.user;
using com.syvanex.equip;
using com.syvanex.data;
using com.syvanex.chart;
using LitJson;
using com.syvanex.society;

public class UpgradeRankingPanel : BaseRankingPanel {
	
	public UILabel userName;
	public UILabel userRank;
	public UILabel weapons;
	public UILabel enhances;
	protected override string getShareStr(int rank)
	{
		return TextPool.Get(208, rank, TextPool.GetConcept(28));
	}
	protected override void RequestRank()
	{
		requesting = true;
		// Friend mode sends -1 instead of a page index, which asks for the whole friend list at
		// once.
		GsServer.Instance.Send( new CsGetChart(4, isFriendOnly ? -1 : curPage));
	}
	
	public void OnFriendRoleResearchChart(ScFriendRoleResearchChart core)
	{
		requesting = false;
		if (!isFriendOnly) return;
		Ranking[] rankings = new Ranking[core.data.Count];
		int i = 0;
		foreach (var data in core.data) {
			rankings[i ++] = new Ranking{
				rank = data.position,
				name = data.name,
				score = data.times.ToString(),
				roleid = data.roleid};
		}
		Array.Sort( rankings );
		// Friend results are paged locally at 50 per page by ceiling division: 120 entries give
		// (120+49)/50 = 3 pages, and 0 entries give 0.
		totalPage = (rankings.Length + 50 - 1) / 50;
		curPage = 0;
		FillData( rankings, totalPage );
	}

	public void OnRoleResearchChart(ScRoleResearchChart core)
	{
		requesting = false;
		if(curPage != core.pageindex || isFriendOnly) return;
		Ranking[] rankings = new Ranking[core.data.Count];
		int i = 0;
		int id = UserManager.GetUserId();
		foreach(var data in core.data) {
			rankings[i ++] = new Ranking{
				rank = data.position,
				name = data.name,
				score = data.times.ToString(),
				roleid = data.roleid,
				isMe = data.roleid == id
			};
		}
		FillData( rankings, core.pages );
	}
	public void OnMyRoleResearch(ScMyRoleResearch core)
	{
		requesting = false;
		myRank = core.position;
		// A position of 0 or less is shown as a dash.
		userRank.text = TextPool.Get( 177, myRank > 0 ? core.position.ToString(): "-" );
		myPage = core.pageindex;
	}
	
	public void OnEnable()
	{
		UserManager.MyRoleResearch += OnMyRoleResearch;
		UserManager.RoleResearchChart += OnRoleResearchChart;
		UserManager.FriendRoleResearchChart += OnFriendRoleResearchChart;
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		UserManager.MyRoleResearch -= OnMyRoleResearch;
		UserManager.RoleResearchChart -= OnRoleResearchChart;
		UserManager.FriendRoleResearchChart -= OnFriendRoleResearchChart;
	}
	
	public override void OnShow ()
	{
		base.OnShow ();
		if(userName != null) userName.text = UserManager.userInfo.pro.name;
		if (userRank != null) userRank.text = TextPool.Get(177, "-");
		if (weapons != null) weapons.text = TextPool.Get(430, DepotManager.GunCount);
		if (enhances != null) enhances.text = TextPool.Get(431, DepotManager.ResearchCount);
	}
}
