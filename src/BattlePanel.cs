/*
 * Drives the battle HUD from two directions. Awake subscribes to the battle events that update the
 * timer, kills, score, ammo and notice labels. Other battle code calls the public methods to show
 * banners, the prepare countdown, the invincibility bar, the armour flash and blinding. Awake
 * hides every overlay and OnDestroy unsubscribes, so the panel starts clean and hears no events
 * once gone. Overlays that can overlap each use a counter: every show bumps it, and a delayed hide
 * acts only if no newer show has happened since.
 */
using System.Collections;
using UnityEngine;
using client;
using client.data;

/// <summary>
/// The battle's centre banners and overlays: prepare countdown, round and game results, the
/// invincibility bar after a (re)birth, the armour-hit flash and the flash-bang blindness; and
/// the lines the battle's events fill: the round's time left, the hero's kills, score and
/// ammunition, and the last notice (kills and messages).
/// </summary>
public class BattlePanel : MonoBehaviour
{
	/// <summary>
	/// Set by Awake and cleared by OnDestroy only while it still points here, so an old panel's
	/// teardown cannot clear a newer panel.
	/// </summary>
	public static BattlePanel Instance { get; private set; }

	public UISprite banner;
	public UILabel countdown;
	public UISlider invincible;
	public UISprite blind;
	public GameObject armor;
	public UILabel timer;
	public UILabel kills;
	public UILabel score;
	public UILabel ammo;
	public UILabel notice;

	/// <summary>
	/// Seconds that a non-final banner and the notice line stay up before hiding.
	/// </summary>
	public float bannerTime = 3f;
	public float rollTime = 1f;

	/// <summary>
	/// Each counts the shows of its overlay; a pending hide or fade compares the number it captured
	/// with the current one.
	/// </summary>
	private int bannerIndex;
	private int blindIndex;
	private int noticeIndex;
	/// <summary>
	/// The Time.time at which the round clock reaches zero; Update redraws from it only while
	/// timerRunning is set.
	/// </summary>
	private float timerEnd;
	private bool timerRunning;

	public void Awake()
	{
		Instance = this;
		EventManager.AddListener(BattleEvent.CountDown_Round, OnRoundTime);
		EventManager.AddListener(BattleEvent.Data_User_All, OnHero);
		EventManager.AddListener(BattleEvent.Data_User_Kills, OnKills);
		EventManager.AddListener(BattleEvent.Data_User_Score, OnScore);
		EventManager.AddListener(BattleEvent.Data_User_Ammo, OnAmmo);
		EventManager.AddListener(BattleEvent.Notice_Kill, OnNotice);
		EventManager.AddListener(BattleEvent.Notice_Public, OnNotice);
		EventManager.AddListener(BattleEvent.Notice_Private, OnNotice);
		NGUITools.SetActive(notice.gameObject, false);
		NGUITools.SetActive(banner.gameObject, false);
		NGUITools.SetActive(countdown.gameObject, false);
		NGUITools.SetActive(invincible.gameObject, false);
		NGUITools.SetActive(blind.gameObject, false);
		NGUITools.SetActive(armor, false);
	}

	public void OnDestroy()
	{
		EventManager.RemoveListener(BattleEvent.CountDown_Round, OnRoundTime);
		EventManager.RemoveListener(BattleEvent.Data_User_All, OnHero);
		EventManager.RemoveListener(BattleEvent.Data_User_Kills, OnKills);
		EventManager.RemoveListener(BattleEvent.Data_User_Score, OnScore);
		EventManager.RemoveListener(BattleEvent.Data_User_Ammo, OnAmmo);
		EventManager.RemoveListener(BattleEvent.Notice_Kill, OnNotice);
		EventManager.RemoveListener(BattleEvent.Notice_Public, OnNotice);
		EventManager.RemoveListener(BattleEvent.Notice_Private, OnNotice);
		if (Instance == this) Instance = null;
	}

	public void Update()
	{
		if (timerRunning)
		{
			// Clamped at zero so the clock stops at 0:00 instead of going negative.
			ShowTime(Mathf.Max(0f, timerEnd - Time.time));
		}
	}

	void OnRoundTime(GameEvent e)
	{
		CountDown countdown = (CountDown)e.data;
		timerEnd = Time.time + countdown.duration;
		// Any mode other than Run freezes the clock at the duration given.
		timerRunning = countdown.mode == CountDownMode.Run;
		ShowTime(countdown.duration);
	}

	private void ShowTime(float seconds)
	{
		// Rounds up so a partial second still counts: 65.2 s gives 66, drawn as 1:06.
		int left = Mathf.CeilToInt(seconds);
		timer.text = string.Format("{0}:{1:00}", left / 60, left % 60);
	}

	void OnHero(GameEvent e)
	{
		PlayerData data = e.data as PlayerData;
		if (data == null) return;
		kills.text = data.killnum.ToString();
		score.text = data.score.ToString();
		ShowAmmo(data);
	}

	void OnKills(GameEvent e)
	{
		kills.text = e.data.ToString();
	}

	void OnScore(GameEvent e)
	{
		score.text = e.data.ToString();
	}

	void OnAmmo(GameEvent e)
	{
		ShowAmmo(e.data as PlayerData);
	}

	private void ShowAmmo(PlayerData data)
	{
		if (data == null) return;
		ammo.text = string.Format("{0}/{1}", data.ammoInClip, data.ammoReserve);
	}

	/// <summary>
	/// The notice line: who killed whom, a public message (its text row), or the hero's own kill
	/// (its kind and score); it shows for bannerTime.
	/// </summary>
	void OnNotice(GameEvent e)
	{
		if (e.data is KillNotice)
		{
			KillNotice kill = (KillNotice)e.data;
			notice.text = string.Format("{0} > {1}", DataPool.GetPlayerName(kill.killerid), DataPool.GetPlayerName(kill.deadid));
		}
		else if (e.data is MessageNotice)
		{
			MessageNotice message = (MessageNotice)e.data;
			notice.text = TextPool.Get(message.msgid, message.detail);
		}
		else if (e.data is PrivateKillNotice)
		{
			PrivateKillNotice own = (PrivateKillNotice)e.data;
			// A kill worth no score shows only its kind; one worth 50 shows the kind followed by
			// +50.
			notice.text = own.score > 0 ? string.Format("{0} +{1}", own.killtype, own.score) : own.killtype.ToString();
			// Restarts the score roll. A coroutine cannot start on an inactive panel, so in that
			// case the waiting flag is cleared at once instead.
			StopCoroutine("RollScore");
			if (gameObject.activeInHierarchy) StartCoroutine("RollScore");
			else Status.ScoreRolling = false;
		}
		else return;
		NGUITools.SetActive(notice.gameObject, true);
		// Only the hide started for the latest notice can hide the line; while the panel is
		// inactive no hide is scheduled at all.
		int index = ++noticeIndex;
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(HideNotice(index));
		}
	}

	/// <summary>
	/// The hero's kill rolls his score up: the score line waits (Status.ScoreRolling) for rollTime,
	/// then shows his score.
	/// </summary>
	private IEnumerator RollScore()
	{
		yield return new WaitForSeconds(rollTime);
		Status.ScoreRolling = false;
		if (DataPool.HeroData != null)
		{
			score.text = DataPool.HeroData.score.ToString();
		}
	}

	private IEnumerator HideNotice(int index)
	{
		yield return new WaitForSeconds(bannerTime);
		// An older notice's timer does nothing once a newer notice has bumped noticeIndex.
		if (index == noticeIndex)
		{
			NGUITools.SetActive(notice.gameObject, false);
		}
	}

	public void Countdown(int remaintime)
	{
		// Stopping by name first makes a second call restart the count rather than run two counts
		// over one label.
		StopCoroutine("CountdownTask");
		StartCoroutine("CountdownTask", remaintime);
	}

	private IEnumerator CountdownTask(int remaintime)
	{
		NGUITools.SetActive(countdown.gameObject, true);
		// Shows remaintime down to 1, one number per second; a value of 0 or less shows the label
		// and hides it again at once.
		for (int i = remaintime; i > 0; i--)
		{
			countdown.text = i.ToString();
			yield return new WaitForSeconds(1f);
		}
		NGUITools.SetActive(countdown.gameObject, false);
	}

	public void GameStart() { Banner("Banner_GameStart", false); }
	/// <summary>
	/// Round banners are picked by number, so round 2 uses the sprite Banner_Round2.
	/// </summary>
	public void RoundStart(int round) { Banner("Banner_Round" + round, false); }
	public void RoundClear(int round) { Banner("Banner_RoundClear", false); }
	public void RoundWin() { Banner("Banner_RoundWin", false); }
	public void RoundLose() { Banner("Banner_RoundLose", false); }
	public void RoundDraw() { Banner("Banner_RoundDraw", false); }
	public void GameWin() { Banner("Banner_GameWin", true); }
	public void GameLose() { Banner("Banner_GameLose", true); }
	public void GameDraw() { Banner("Banner_GameDraw", true); }
	public void GameEnd() { Banner("Banner_GameEnd", true); }
	public void HumanWin() { Banner("Banner_HumanWin", true); }
	public void ZombieWin() { Banner("Banner_ZombieWin", true); }
	public void WinSeeker() { Banner("Banner_WinSeeker", true); }
	public void WinHider() { Banner("Banner_WinHider", true); }
	public void PVE_Win() { Banner("Banner_PVEWin", true); }
	public void PVE_Lose() { Banner("Banner_PVELose", true); }
	public void PVE_End() { Banner("Banner_PVEEnd", true); }

	/// <summary>
	/// Shows a banner; a game's final banner stays until the battle closes, others fade.
	/// </summary>
	private void Banner(string sprite, bool final)
	{
		banner.spriteName = sprite;
		NGUITools.SetActive(banner.gameObject, true);
		// A final banner also bumps the counter, which cancels any fade still pending from an
		// earlier banner, so the final one stays.
		int index = ++bannerIndex;
		if (!final)
		{
			StartCoroutine(HideBanner(index));
		}
	}

	private IEnumerator HideBanner(int index)
	{
		yield return new WaitForSeconds(bannerTime);
		if (index == bannerIndex)
		{
			NGUITools.SetActive(banner.gameObject, false);
		}
	}

	public void Invincible(int remaintime)
	{
		StopCoroutine("InvincibleTask");
		// The boxed argument must be a float to match InvincibleTask's parameter when started by
		// name.
		StartCoroutine("InvincibleTask", (float)remaintime);
	}

	private IEnumerator InvincibleTask(float remaintime)
	{
		NGUITools.SetActive(invincible.gameObject, true);
		float elapse = 0f;
		while (elapse < remaintime)
		{
			// The bar drains from full to empty: 1.5 s into a 3 s spell it shows 0.5.
			invincible.sliderValue = 1f - elapse / remaintime;
			yield return 0;
			elapse += Time.deltaTime;
		}
		NGUITools.SetActive(invincible.gameObject, false);
	}

	public void Armor()
	{
		StopCoroutine("ArmorTask");
		StartCoroutine("ArmorTask");
	}

	private IEnumerator ArmorTask()
	{
		NGUITools.SetActive(armor, true);
		yield return new WaitForSeconds(0.3f);
		NGUITools.SetActive(armor, false);
	}

	/// <summary>
	/// Whites the screen out at intensity, fading over duration; a negative duration clears it.
	/// </summary>
	public void Blind(float duration, float intensity)
	{
		int index = ++blindIndex;
		// Bumping the counter before the check also ends any fade already running, whose loop
		// exits on the mismatch.
		if (duration <= 0f)
		{
			NGUITools.SetActive(blind.gameObject, false);
			return;
		}
		StartCoroutine(BlindTask(index, duration, intensity));
	}

	private IEnumerator BlindTask(int index, float duration, float intensity)
	{
		NGUITools.SetActive(blind.gameObject, true);
		float elapse = 0f;
		// Exits early when a newer Blind call takes over, and then leaves the overlay to that
		// call.
		while (index == blindIndex && elapse < duration)
		{
			// Alpha starts at intensity and falls linearly: intensity 0.8, 1 s into a 2 s fade,
			// gives 0.4.
			blind.alpha = intensity * (1f - elapse / duration);
			yield return 0;
			elapse += Time.deltaTime;
		}
		if (index == blindIndex)
		{
			NGUITools.SetActive(blind.gameObject, false);
		}
	}
}
