/*
 * Drives the rewards page: a countdown to the next online reward, three first-win task buttons, a
 * score-percentile reward, a preview of tomorrow's login reward and a notice text. Button clicks
 * are wired once in Awake, and each click sends a claim request to GsServer. The server's answers
 * arrive through UserManager events subscribed in OnEnable and unsubscribed in OnDisable. OnShow
 * replays the info already cached on UserManager so the page is filled without waiting for new
 * events, then loads tomorrow's reward icon. Particle effects pause while BaseDimmer reports a
 * dimmer shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.user;
using com.syvanex.chart;

public class PrizePanel : MonoBehaviour
{
	public GameObject showMoreBtn;
	public UILabel notice;
	
	public UIButton getPercetiveReward;
	
	public MissionBar firstRoomBtn;
	public MissionBar firstSingleBtn;
	public MissionBar firstRankBtn;
	
	public UILabel tomorrowRewardName;
	public UITexture tomorrowIcon;
	
	public UILabel nextRewardTime;
	public UIButton getOnlineReward;
	
	public UILabel rankScoreLabel;
	public UILabel rangeScoreLabel;
	public UILabel robotScoreLabel;
	public UILabel persitiveLabel;
	
	public ParticleSystemController GetOnlineRewardParticleSystemController;
	
	public UISprite gold;
	public UISprite bloodGem;
	public UISprite gem;
	
	public void OnShow ()
	{
		onOnlineRewardInfo ();
		notice.text = GameData.instance.GetNotice ();

		if (UserManager.fightRewardInfo != null) {
			onFightRewardInfo (UserManager.fightRewardInfo);
		}
		
		if (UserManager.scoreRewardInfo != null) {
			onScorerewardInfo (UserManager.scoreRewardInfo);
		}
		
		StartCoroutine (RenderDailyPrize ());
	}

	public void OnEnable ()
	{
		tomorrowRewardName.text = string.Empty;
		UserManager.onOnlineRewardInfo += onOnlineRewardInfo;
		UserManager.onFightRewardInfo += onFightRewardInfo;
		UserManager.onScoreRewardInfo += onScorerewardInfo;
		
		BaseDimmer.dimmerShow += OnDimmerShow;
		// Without daily reward info the preview stays blank; the handler subscriptions above are
		// already in place.
		if (UserManager.scDailyRewardInfo == null) {
			return;
		}
		// The preview day is the accumulated day count, moved one ahead when today's reward has
		// not been claimed yet. For example, accday 2 with rewarded 0 gives index 3, and an index
		// outside loginReward, such as 3 with only three entries, falls back to 0.
		int index = UserManager.scDailyRewardInfo.accday;
		if (UserManager.scDailyRewardInfo.rewarded == 0) {
			index++;
		}
		List<LoginReward> loginRewards = GameData.instance.loginReward;
		if (index < 0 || index >= loginRewards.Count) {
			index = 0;
		}
		int itemId = loginRewards [index].rewardItem;
		Item item = GameData.instance.getItem (itemId);
		// No matching item means the reward is currency: each currency sprite is shown only if its
		// amount is above zero.
		if (item == null) {
			gold.alpha = loginRewards [index].gold > 0 ? 1 : 0;
			gem.alpha = loginRewards [index].blueGem > 0 ? 1 : 0;
			bloodGem.alpha = loginRewards [index].bloodGem > 0 ? 1 : 0;
			tomorrowRewardName.text = string.Empty;
			tomorrowIcon.mainTexture = null;
		} else {
			gold.alpha = 0;
			gem.alpha = 0;
			bloodGem.alpha = 0;
			// The item's icon is loaded by RenderDailyPrize, which repeats this index calculation.
			tomorrowRewardName.text = item.name;
		}
	}

	private void onScorerewardInfo (ScScoreRewardInfo core)
	{
		rankScoreLabel.text = core.rankscore.ToString ();
		rangeScoreLabel.text = core.rangescore.ToString ();
		robotScoreLabel.text = core.robotscore.ToString ();
		// The top rate is truncated, so 59.9 becomes 59 and keeps the button disabled; the reward
		// is claimable only at 60 or more and while rewardstatu is 0.
		int percent = (int)core.toprate;
		persitiveLabel.text = percent.ToString ();
		getPercetiveReward.isEnabled = percent >= 60 && core.rewardstatu == 0;
	}

	private void onFightRewardInfo (ScFightRewardInfo core)
	{
		firstRoomBtn.UpdateState (core.roomtask);
		firstSingleBtn.UpdateState (core.robottask);
		firstRankBtn.UpdateState (core.rangetask);
	}

	IEnumerator RenderDailyPrize ()
	{
		if (UserManager.scDailyRewardInfo == null) {
			yield break;
		}
		int index = UserManager.scDailyRewardInfo.accday;
		if (UserManager.scDailyRewardInfo.rewarded == 0) {
			index++;
		}
		List<LoginReward> loginRewards = GameData.instance.loginReward;
		if (index < 0 || index >= loginRewards.Count) {
			index = 0;
		}
		int itemId = loginRewards [index].rewardItem;
		Item item = GameData.instance.getItem (itemId);
		if (item != null) {
			string path = GameData.instance.GetIconPath (item);
			AssetLoader loader = WindowMgr.current.loader;
			yield return loader.Load (path);
			Texture texture = AssetLoader.getResource<Texture> (path);
			tomorrowIcon.mainTexture = texture;
		}
	}

	public void OnDisable ()
	{
		if (GetOnlineRewardParticleSystemController != null) {
			GetOnlineRewardParticleSystemController.Stop (true);
		}
		UserManager.onOnlineRewardInfo -= onOnlineRewardInfo;
		UserManager.onFightRewardInfo -= onFightRewardInfo;
		UserManager.onScoreRewardInfo -= onScorerewardInfo;
		notice.text = string.Empty;
		
		BaseDimmer.dimmerShow -= OnDimmerShow;
	}

	public void Awake ()
	{
		// Click handlers are attached in Awake rather than OnEnable, so they are added once per
		// object and not once per activation.
		UIEventListener.Get (getOnlineReward.gameObject).onClick += GetOnlineReward;
		UIEventListener.Get (showMoreBtn.gameObject).onClick += onShowMorePrize;
		
		UIEventListener.Get (firstRoomBtn.btn.gameObject).onClick += onGetRoomReward;
		UIEventListener.Get (firstSingleBtn.btn.gameObject).onClick += onGetSingleReward;
		UIEventListener.Get (firstRankBtn.btn.gameObject).onClick += onGetRankReward;
		UIEventListener.Get (getPercetiveReward.gameObject).onClick += onGetPercetiveReward;
	}

	private void onGetPercetiveReward (GameObject sender)
	{
		GsServer.Instance.Send (new CsGetScoreReward ());
	}

	private void onGetRoomReward (GameObject sender)
	{
		GsServer.Instance.Send (new CsGetFightReward (CsGetFightReward.Task.Room));
	}

	private void onGetSingleReward (GameObject sender)
	{
		GsServer.Instance.Send (new CsGetFightReward (CsGetFightReward.Task.Single));
	}

	private void onGetRankReward (GameObject sender)
	{
		GsServer.Instance.Send (new CsGetFightReward (CsGetFightReward.Task.Rank));
	}
	
	public void OnDimmerShow (bool isShow)
	{
		firstRoomBtn.PauseEffect (isShow);
		firstSingleBtn.PauseEffect (isShow);
		firstRankBtn.PauseEffect (isShow);
		GetOnlineRewardParticleSystemController.Pause (isShow);
	}

	private void onShowMorePrize (GameObject sender)
	{
		if (UserManager.scDailyRewardInfo == null) {
			return;
		}
		DialogMgr.queueDialog ("DailyPrizes", false);
	}
	
	private void GetOnlineReward (GameObject sender)
	{
		// The button and effect are switched off at once, so the button cannot be pressed again
		// while the request is out; onOnlineRewardInfo turns them back on once the countdown is
		// over.
		getOnlineReward.isEnabled = false;
		GetOnlineRewardParticleSystemController.gameObject.SetActive (false);
		GsServer.Instance.Send (new CsGetOnlineReward ());
	}
	
	private void onOnlineRewardInfo ()
	{
		// Stopping by name works because the countdown is started by name below, and this keeps at
		// most one countdown running when new info arrives.
		StopCoroutine ("UpdateRefreshTime");
		// A negative next time leaves the button and label as they are.
		if (UserManager.nextOnlineRewardTime < 0)
			return;
		float sec = UserManager.nextOnlineRewardTime - Time.realtimeSinceStartup;
		if (sec <= 0) {

			getOnlineReward.isEnabled = true;
			GetOnlineRewardParticleSystemController.gameObject.SetActive (true);
			GetOnlineRewardParticleSystemController.Play (getOnlineReward.transform.position, true);
			// If a dimmer is already up, the just-started effect is paused at once, matching what
			// OnDimmerShow does on later changes.
			if (UIDimmer.instance.isShowed) {
				GetOnlineRewardParticleSystemController.Pause (true);
			}
			nextRewardTime.text = TextPool.Get (130);
		} else {
			getOnlineReward.isEnabled = false;

			StartCoroutine ("UpdateRefreshTime");
		}
	}

	IEnumerator UpdateRefreshTime ()
	{
		// Casting truncates, so 0.7 s left counts as 0 and ends the loop; until then the label
		// refreshes every half second.
		int leftTime = (int)(UserManager.nextOnlineRewardTime - Time.realtimeSinceStartup);
		while (leftTime > 0) {
			nextRewardTime.text = CalendarUtil.timeToString (leftTime);
			yield return new WaitForSeconds (0.5f);
			leftTime = (int)(UserManager.nextOnlineRewardTime - Time.realtimeSinceStartup);
		}
		getOnlineReward.isEnabled = true;
		GetOnlineRewardParticleSystemController.gameObject.SetActive (true);
		GetOnlineRewardParticleSystemController.Play (getOnlineReward.transform.position, true);
		nextRewardTime.text = TextPool.Get (130);
	}
}
