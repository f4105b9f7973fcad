/*
 * Spins one roulette wheel for RoulettePanel. The normal plate listens to LotteryDone and
 * LotteryInfo, and the advanced plate to AdvancedGifts and FinishedGift. Results queued in
 * ActivityManager.mylotterys are spun one at a time: each RouletteCompleted shows a reward and
 * removes the head of the queue, and the static Completed event fires once nothing is left, which
 * on the advanced plate is after one spin. FixAnimation switches shared flags that hold pop-ups
 * and cells back while a spin runs.
 */
using UnityEngine;
using System;

using com.syvanex.shop;


public class RoulettePlate : MonoBehaviour
{
	/// <summary>
	/// RoulettePanel.Ernie passes these numbers as ints to ActivityManager.GoGemLottery.
	/// </summary>
	public enum Type
	{
		Normal = 1,
		Silver = 2,
		Golden = 3,
		Advanced = 4,
	}
	public static event Action Completed;
	
	public Type type;
	public UILabel gemPool;
	
	public RouletteMachine machine;
	
	/// <summary>
	/// True when more than one result is queued; it is passed to each Startup of a ten-spin
	/// sequence.
	/// </summary>
	private bool successive;
	
	public void OnEnable()
	{
		machine.Completed += RouletteCompleted;
		
		if (type == Type.Advanced)
		{
			// Fills the machine from the current data at once instead of waiting for the next
			// event.
			OnAdvancedGifts();
			ActivityManager.AdvancedGifts += OnAdvancedGifts;
			ActivityManager.FinishedGift += OnFinishedGift;
		}
		else
		{
			ActivityManager.LotteryDone += OnLotteryDone;
			ActivityManager.LotteryInfo += OnLotteryInfo;
		}
		
		if (gemPool != null)
		{
			gemPool.text = string.Empty;
		}
	}
	
	public void OnDisable()
	{
		machine.Completed -= RouletteCompleted;
		
		if (type == Type.Advanced)
		{
			ActivityManager.AdvancedGifts -= OnAdvancedGifts;
			ActivityManager.FinishedGift -= OnFinishedGift;
		}
		else
		{
			ActivityManager.LotteryDone -= OnLotteryDone;
			ActivityManager.LotteryInfo -= OnLotteryInfo;
		}
		
		// Releases the shared flags in case the plate is hidden in the middle of a spin.
		FixAnimation(true);
	}
	
	protected void OnLotteryDone ()
	{
		var mylotterys = ActivityManager.mylotterys;
		if (mylotterys.Count > 0)
		{
			successive = (mylotterys.Count > 1);
		    FixAnimation(false);
		    machine.Startup(mylotterys[0].id, -1, successive);
		}
	}
	
	private void OnLotteryInfo ()
	{
		if (gemPool != null)
		{
			var str = Formatter.ToMiriade(ActivityManager.cashpool, 100000000, true);
			gemPool.text = str;
		}
	}
	
	private void OnAdvancedGifts ()
	{
	    machine.Fill(ActivityManager.advancedGifts, ActivityManager.finishedGifts);
	}
	
	private void OnFinishedGift ()
	{
		var mylotterys = ActivityManager.mylotterys;
		if (mylotterys.Count > 0)
		{
		    successive = false;
		    FixAnimation(false);
			ActivityManager.AdvanceRolling = true;
		    machine.Startup(mylotterys[0].id, ActivityManager.GiftPos, successive);
		}
	}
	
	/// <summary>
	/// Reward text is requested with onlyCurrency true, so item rewards give empty text and fall
	/// through to the item promotion instead. On a non-advanced plate each completion starts the
	/// next queued result, and Completed fires after the last one. A lottery with broadcast 0, or
	/// none found, skips the info re-request.
	/// </summary>
	private void RouletteCompleted(int lotteryid)
	{
		var mylotterys = ActivityManager.mylotterys;
		if (mylotterys.Count > 0)
		{
			var lottery = GameData.instance.GetGemLottery(lotteryid);
			int value = mylotterys[0].value;
			string text = WinnerInfo.From(lotteryid, value, true, true);
			if (!string.IsNullOrEmpty(text))
			{
			    Callboard.Show(text);
			}
			else if (lottery.itemNum > 0)
			{
				DepotManager.PromopItemTime(lottery.item);
			}
			
			mylotterys.RemoveAt(0);
			
			if (mylotterys.Count > 0 && type != Type.Advanced)
			{
			    machine.Startup(mylotterys[0].id, -1, successive);
			}
			else
			{
				FixAnimation(true);
				
				if (Completed != null)
				{
					Completed();
				}
				
				if (lottery == null || lottery.broadcast == 0)
    			{
    				return;
    			}
    			
    			ActivityManager.GoGemLotteryInfo(type);
		    }
		}
	}
	
	/// <summary>
	/// auto true lets queued dialogs pop again and clears the rolling and waiting flags; false
	/// holds all of them while a spin runs.
	/// </summary>
	public void FixAnimation(bool auto)
	{
	    DialogMgr.AutoQueuePop = auto;
	    PromoteLegend.PopAuto = auto;
	    ActivityManager.Rolling = !auto;
		ActivityManager.AdvanceRolling = !auto;
		RouletteCell.Waiting = !auto;
		
		if (!DialogMgr.IsEmpty)
		{
	        machine.DestroyEffect(EffectID.EFFECT_POPGIFT);
	    }
	}
}
