/*
 * PVE table panel: Render draws side 1's players when there are any and starts the prop carousel
 * once per enable, and OnDisable rearms it. On enable with DataPool.GameMode 12, TryNotice may
 * offer more reward times through a confirm box. Its Yes answer sends CsBuyPveRewardTimes if
 * UserManager.CanBuy allows the price.
 */
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;
using client;

public class TablePVEPanel : TablePanel
{
	public BattleSide team;
	public PVEPropCarousel carousel;
	
	private bool carouselRendered = false;
	/// <summary>
	/// Static, so the offer is shown once across all instances unless forced.
	/// </summary>
	private static bool tryNoticed;

	public override void Render()
	{
		base.Render();
		var players = CurrentRoom.instance.GetPlayers(1);
		if(players.Count > 0)
		{
			var arrayPolice = new BattleSidePlayer[players.Count];
			players.CopyTo(arrayPolice, 0);
			team.Render(arrayPolice);
		}

		if(!carouselRendered) {
			carouselRendered = true;
			StartCoroutine(carousel.Render());
		}
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		if(DataPool.GameMode == 12)
			TryNotice(false);
	}

	public static void TryNotice(bool force)
	{
		// With no reward times left, a purchase is offered once (or again when forced) if refresh
		// times remain; otherwise a notice is shown. When reward times remain, only a forced call
		// shows a notice.
		if(FightManager.PveRewardTimes < 1) {
			if(!tryNoticed || force) {
				if(FightManager.PveRefreshTimes > 0) {
					tryNoticed = true;
					BuyPveReward();
				}
				else
					Callboard.Show(800); // 你今天可以获得的奖励次数已经用完了，请明天再来
			}
		}
		else {
			if(force)
				Callboard.Show(704); // 没能连续通关3次，不能获得奖励
		}
	}

	private static void BuyPveReward()
	{
		ConfirmBox box = (ConfirmBox)ModalMgr.Load("ConfirmBox");
		if(null != box) {
			box.Show(TextPool.Get(703, GameData.instance.PVEPriceAward.gem), null, 120, 119, false);
			box.Done = GoBuy;
		}
	}
	
	private static void GoBuy(ConfirmBox.Style style)
	{
		if(ConfirmBox.Style.Yes == style)
		{
			if(UserManager.CanBuy(GameData.instance.PVEPriceAward, 1))
			{
				 GsServer.Instance.Send(new CsBuyPveRewardTimes());
			}
		}
	}

	protected override void OnDisable ()
	{
		carouselRendered = false;
		base.OnDisable ();
	}

	protected override void onRoomMessage(int roleid, string content)
	{
		team.onRoomMessage(roleid, content);
	}
}
