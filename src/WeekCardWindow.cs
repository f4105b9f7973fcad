/*
 * Shows three purchasable cards, two week cards and a month card, each with its own detail panel.
 * Switch turns on the panel that matches the card id, and whichever panel is active decides what
 * Buy purchases. Clicking a card button sets curCard and renders again; RenderTask then fills that
 * panel's prize and VIP cells from GameData. refreshCardStatus sets prices and remaining times on
 * enable and again whenever CardObtain fires.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class WeekCardWindow : Window {
	public GameObject buy;
	
	public UIButton weekCardA;
	public UIButton weekCardB;
	public UIButton monthCard;
	public UILabel weekCardAPrice;
	public UILabel weekCardBPrice;	
	public GameObject weekCardARenew;
	public GameObject weekCardBRenew;
	
	
	/// <summary>
	/// Card to show on the next enable. It is kept between openings, but any window change resets
	/// it to CARD_TYPE_1.
	/// </summary>
	[HideInInspector]
	public int selectCardId = (int)CardType.CARD_TYPE_1;
	
	public GameObject weekAPanel;	
	public GameObject weekBPanel;	
	public GameObject monthPanel;	
	
	public CardPrizeCell[] weekAPrizes;
	
	public CardPrizeCell[] weekBPrizes;
	
	public CardPrizeCell[] monthPrizes;
	
	
	
	public CardVipCell weekAVip;
	public CardVipCell weekBVip;
	public CardVipCell monthVip;
	
	public CardMonthCell[] monthCells;
	
	// 显示剩余时间
	public GameObject leftTimeWeekAGo;
	
	public GameObject leftTimeWeekBGo;
	
	public GameObject leftTimeMonthGo;
	
	public UILabel leftTimeWeekALabel;
	
	public UILabel leftTimeWeekBLabel;
	
	public UILabel leftTimeMonthLabel;
	
	public ParticleSystemController effect;
	
	/// <summary>
	/// Card currently shown. CARD_TYPE_2 maps to the weekA panel, CARD_TYPE_3 to weekB and
	/// CARD_TYPE_1 to the month panel.
	/// </summary>
	private int curCard;
	
	private UILabel buyLabel;
	
	public override void Awake () {
		base.Awake();
		
		buyLabel = buy.transform.FindChild("Label").GetComponent<UILabel>();
		
		UIEventListener.Get(buy).onClick += OnBuy;
		
		UIEventListener.Get(weekCardA.gameObject).onClick += OnCard;
		
		UIEventListener.Get(weekCardB.gameObject).onClick += OnCard;
		
		UIEventListener.Get(monthCard.gameObject).onClick += OnCard;

	}
	
	public void OnEnable () {
		BaseDimmer.dimmerShow += OnDimmerShow;
		
		Switch(curCard = selectCardId);
		refreshCardStatus();
		ActivityManager.CardObtain += onCardObtain;
		WindowMgr.onWindowChanged += OnWindowChanged;
	}
	
	protected override IEnumerator RenderTask () {
		Switch(curCard);
		
		// Prize cell i reads card.item[i], so each card's item array needs at least as many
		// entries as its panel has cells.
		var card = GameData.instance.GetCard(curCard);
		
		if (curCard == (int)CardType.CARD_TYPE_2)
		{
			for (int i = 0; i < weekAPrizes.Length; i++)
			{
				weekAPrizes[i].SetItemid(curCard, card.item[i]);
			}
			weekAVip.SetInfo(card);
		}
		else if (curCard == (int)CardType.CARD_TYPE_3)
		{
			for (int i = 0; i < weekBPrizes.Length; i++)
			{
				weekBPrizes[i].SetItemid(curCard, card.item[i]);
			}
			weekBVip.SetInfo(card);
		}
		else if (curCard == (int)CardType.CARD_TYPE_1)
		{
			for (int i = 0; i < monthPrizes.Length; i++)
			{
				monthPrizes[i].SetItemid(curCard, card.item[i]);
			}
			monthVip.SetInfo(card);
			if (monthCells != null)
			{
				for (int i = 0; i < monthCells.Length; i++)
				{
					monthCells[i].SetInfo(card);
				}
			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// Any other id plays no effect and hides all three panels, which leaves CardID at -1.
	/// </summary>
	private void Switch(int cardid) {
		switch (cardid)
		{
		case (int)CardType.CARD_TYPE_2:
			effect.Play(weekCardA.transform.position, true);
			break;
		case (int)CardType.CARD_TYPE_3:
			effect.Play(weekCardB.transform.position, true);
			break;
		case (int)CardType.CARD_TYPE_1:
			effect.Play(monthCard.transform.position, true);
			break;
		}
		
		weekAPanel.SetActive((int)CardType.CARD_TYPE_2 == cardid);
		weekBPanel.SetActive((int)CardType.CARD_TYPE_3 == cardid);
		monthPanel.SetActive((int)CardType.CARD_TYPE_1 == cardid);
		
		
	}
	
	/// <summary>
	/// Buys the card whose panel is active rather than curCard; the null check skips the purchase
	/// when GetCard finds nothing.
	/// </summary>
	private void OnBuy (GameObject go) {
		var card = GameData.instance.GetCard(CardID);
	    if (card != null)
	    {
	        ActivityManager.GoBuyCard(card);
	    }
	}
	
	/// <summary>
	/// Clicking the button of the card already shown leaves curCard and the label unchanged, but
	/// the window still renders again.
	/// </summary>
	private void OnCard (GameObject go) {
		if (go == weekCardA.gameObject
			&& weekAPanel.activeSelf == false)
		{
			curCard = (int)CardType.CARD_TYPE_2;
			buyLabel.text = TextPool.GetConcept((int)ConceptID.CONCEPT_BUY_1);
		}
		else if (go == weekCardB.gameObject
			&& weekBPanel.activeSelf == false)
		{
			curCard = (int)CardType.CARD_TYPE_3;
			buyLabel.text = TextPool.GetConcept(ActivityManager.leftWeekCardATime() > 0 ? (int)ConceptID.CONCEPT_RENEW : (int)ConceptID.CONCEPT_BUY_1);
		}
		else if (go == monthCard.gameObject
				 && monthPanel.activeSelf == false)
		{
			curCard = (int)CardType.CARD_TYPE_1;
			buyLabel.text = TextPool.GetConcept((int)ConceptID.CONCEPT_BUY_1);
		}
		
		selectCardId = curCard;
		StartCoroutine(Render());
	}
	
	private int CardID
	{
		get
		{
			if (weekAPanel.activeSelf)
			{
				return (int)CardType.CARD_TYPE_2;
			}
			else if (weekBPanel.activeSelf)
			{
				return (int)CardType.CARD_TYPE_3;
			}
			else if (monthPanel.activeSelf)
			{
				return (int)CardType.CARD_TYPE_1;
			}
			return -1;
		}
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
		
		if (effect != null && effect.gameObject != null)
		{
			effect.gameObject.SetActive(false);
		}
		BaseDimmer.dimmerShow -= OnDimmerShow;
		ActivityManager.CardObtain -= onCardObtain;
		WindowMgr.onWindowChanged -= OnWindowChanged;
	}
	
	/// <summary>
	/// Any window change resets the selection, so the next opening starts on the month card.
	/// </summary>
	private void OnWindowChanged(Window w) {
		selectCardId = (int)CardType.CARD_TYPE_1;
	}
	
	/// <summary>
	/// Pauses the particle effect while a dimmer is shown and resumes it when the dimmer goes away.
	/// </summary>
	public void OnDimmerShow (bool isShow) {
		if (effect != null) {
			effect.Pause(isShow);
		}
	}
	
	private void onCardObtain(int cardId) {
		refreshCardStatus();
	}
	
	/// <summary>
	/// A week card with time left shows its renewGem price and the renew marker; at 0 it shows
	/// priceGem and hides the marker. The month card only shows its remaining time.
	/// </summary>
	private void refreshCardStatus() {
		// 周卡A
		var weekA = GameData.instance.GetCard((int)CardType.CARD_TYPE_2);
		int lTimeA = ActivityManager.leftWeekCardATime();
		leftTimeWeekAGo.SetActive(lTimeA > 0);
		if (lTimeA > 0) {
			leftTimeWeekALabel.text = DepotManager.GetLeftTimeStr(lTimeA);
			weekCardAPrice.text = weekA.renewGem.ToString(CultureInfo.InvariantCulture);
			weekCardARenew.SetActive(true);
		} else {
			weekCardAPrice.text = weekA.priceGem.ToString(CultureInfo.InvariantCulture);
			weekCardARenew.SetActive(false);
		}

		// 周卡B
		var weekB = GameData.instance.GetCard((int)CardType.CARD_TYPE_3);
		int lTimeB = ActivityManager.leftWeekCardBTime();
		leftTimeWeekBGo.SetActive(lTimeB > 0);
		if (lTimeB > 0) {
			leftTimeWeekBLabel.text = DepotManager.GetLeftTimeStr(lTimeB);
			weekCardBPrice.text = weekB.renewGem.ToString(CultureInfo.InvariantCulture);
			weekCardBRenew.SetActive(true);
		} else {
			weekCardBPrice.text = weekB.priceGem.ToString(CultureInfo.InvariantCulture);
			weekCardBRenew.SetActive(false);
		}
		
		
		int lTime = ActivityManager.leftMonthCardTime();
		leftTimeMonthGo.SetActive(lTime > 0);
		if (lTime > 0) {
			leftTimeMonthLabel.text = DepotManager.GetLeftTimeStr(lTime);
		}
	}
	}
