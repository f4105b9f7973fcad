using System.Collections;
using UnityEngine;

/// <summary>
/// The battle's centre banners and overlays: prepare countdown, round and game results, the
/// invincibility bar after a (re)birth, the armour-hit flash and the flash-bang blindness.
/// </summary>
public class BattlePanel : MonoBehaviour
{
	public static BattlePanel Instance { get; private set; }

	public UISprite banner;
	public UILabel countdown;
	public UISlider invincible;
	public UISprite blind;
	public GameObject armor;

	public float bannerTime = 3f;

	private int bannerIndex;
	private int blindIndex;

	public void Awake()
	{
		Instance = this;
		NGUITools.SetActive(banner.gameObject, false);
		NGUITools.SetActive(countdown.gameObject, false);
		NGUITools.SetActive(invincible.gameObject, false);
		NGUITools.SetActive(blind.gameObject, false);
		NGUITools.SetActive(armor, false);
	}

	public void OnDestroy()
	{
		if (Instance == this) Instance = null;
	}

	public void Countdown(int remaintime)
	{
		StopCoroutine("CountdownTask");
		StartCoroutine("CountdownTask", remaintime);
	}

	private IEnumerator CountdownTask(int remaintime)
	{
		NGUITools.SetActive(countdown.gameObject, true);
		for (int i = remaintime; i > 0; i--)
		{
			countdown.text = i.ToString();
			yield return new WaitForSeconds(1f);
		}
		NGUITools.SetActive(countdown.gameObject, false);
	}

	public void GameStart() { Banner("Banner_GameStart", false); }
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
		StartCoroutine("InvincibleTask", (float)remaintime);
	}

	private IEnumerator InvincibleTask(float remaintime)
	{
		NGUITools.SetActive(invincible.gameObject, true);
		float elapse = 0f;
		while (elapse < remaintime)
		{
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
		while (index == blindIndex && elapse < duration)
		{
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
