/*
 * Drives the crosshair's hit and injury hints from battle events. A hit event shows the hint with
 * a count and hides it after HitDuration. An injury event turns the injury marker toward the
 * damage direction, fades it over InjureDuration and attaches a hit effect. Each hint keeps its
 * own counter, so only the newest coroutine may hide it. Listeners are added in Awake and removed
 * in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class FrontSight : MonoBehaviour
{
	public HitHint hithint;
	public GameObject injure;
	public HitEffectHolder hitEffect;
	
	public float HitDuration = 0.5f;
	public float InjureDuration = 1f;
	
	Vector3 injureAngle = Vector3.zero;
	private int hitIndex = 0;
	private int injureIndex = 0;
	
	public void Awake()
	{
		Hide();
		
		if(hitEffect == null)
		{
			hitEffect = gameObject.GetComponent<HitEffectHolder>();
		}
		
		EventManager.AddListener(BattleEvent.Game_Tip_Hit, onTipHit);
		EventManager.AddListener(BattleEvent.Game_Tip_Injure, onTipInjure);
	}
	
	public void OnDisable()
	{
		if (null != injure)
		{
			injure.SetActive(false);
		}
		
		if (null != hithint)
		{
			hithint.gameObject.SetActive(false);
		}
	}
	
	public void onTipHit(GameEvent evt)
	{
		hithint.SetHit((int)evt.data);
		
		hithint.gameObject.SetActive(true);
		
		StartCoroutine(Hitting());
	}
	
	IEnumerator Hitting()
	{
		// Ticket for this run. A later hit raises hitIndex, so this run then skips hiding the hint
		// that the newer hit is still showing.
		int tmpIndex = ++hitIndex;
		
		yield return new WaitForSeconds(HitDuration);
		
		if (tmpIndex == hitIndex)
		{
			NGUITools.SetActive(hithint.gameObject, false);
		}
	}
	
	public void onTipInjure(GameEvent evt)
	{
		client.TipInjure info = (client.TipInjure)evt.data;
		
		injure.SetActive(true);
		injureAngle.z = info.dir;
		// The z angle is negated, so for example dir 30 turns the marker to -30 degrees.
		injure.transform.localEulerAngles = -injureAngle;
		
		StartCoroutine(Fading());
		
		
		// The effect gets 90 minus the direction: dir 30 gives 60.
		hitEffect.Attach(info.hitEFX, 90 - injureAngle.z);
	}
	
	IEnumerator Fading()
	{
		int tmpIndex = ++injureIndex;
		
		float surplus = InjureDuration;
		// The countdown uses frame time and ends early once a newer injury raises injureIndex.
		while (tmpIndex == injureIndex && surplus > 0)
		{
			yield return 0;
			surplus -= Time.deltaTime;
		}
		
		if (tmpIndex == injureIndex)
		{
			injure.SetActive(false);
			injureAngle = Vector3.zero;
			injure.transform.localEulerAngles = injureAngle;
		}
	}
	
	public void Hide()
	{
		injure.SetActive(false);
		hithint.gameObject.SetActive(false);
	}
	
	
	public void OnDestroy()
	{
		EventManager.RemoveListener(BattleEvent.Game_Tip_Hit, onTipHit);
		EventManager.RemoveListener(BattleEvent.Game_Tip_Injure, onTipInjure);
	}
}
