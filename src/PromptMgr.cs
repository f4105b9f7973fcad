/*
 * Queues two kinds of recommendation dialog through DialogMgr, at most one of each per day. Each
 * runs as its own coroutine, started on enable while UserPrompts' lifetime count for that kind is
 * below 2. Both wait for UserPrompts.ServerResponsed, then poll until the dialog, form and modal
 * managers are empty and the current window is not a store, upgrade or similar screen. The enhance
 * prompt also needs Deblocker.UserLevel of 8 and UserManager.GetHornor() of 500. The equip prompt
 * fires only when fightStat.ranknum plus roomnum equals 1.
 */
using System.Collections;
using UnityEngine;
public class PromptMgr : MonoBehaviour
{
	private const int Count_Enhance = 1;
	private const int Count_Equip = 1;
	private const int EnhancePoints = 500;
	private const int EnhanceTotal = 2;
	private const int EquipTotal = 2;
	private const int EquipWins = 2;
	private const int EquipLoses = 1;
	private const int Wait_Gap = 60;
	private const int Wait_Hour = 3600;
	private const int Equip_Prompt_Rank = 8;
	protected void OnEnable()
	{
		if( UserPrompts.EnhanceCounts < EnhanceTotal )
		{
			StartCoroutine( EnhancePrompt() );
		}
		if( UserPrompts.EquipCounts < EquipTotal )
		{
			StartCoroutine( EquipPrompt() );
		}
	}
	private IEnumerator EnhancePrompt()
	{
		// Checks the level once a minute until UserLevel reaches Equip_Prompt_Rank (8).
		while( Equip_Prompt_Rank > Deblocker.UserLevel )
		{
			yield return new WaitForSeconds( Wait_Gap );
		}
		// Polls each physics step until ServerResponsed, because the daily counters below are read
		// only after that.
		while ( !UserPrompts.ServerResponsed )
		{
			yield return new WaitForFixedUpdate();
		}
		while( UserPrompts.TodayEnhances < Count_Enhance )
		{
			if( IsEnhancePromptOn == false )
			{
				yield return new WaitForSeconds( 1f );
			}
			else if( UserManager.GetHornor() < EnhancePoints )
			{
				yield return new WaitForSeconds( Wait_Gap );
			}
			else
			{
				// The counters are raised when the dialog is queued. Since Count_Enhance is 1, the
				// while condition fails on its next check.
				UserPrompts.TodayEnhances ++;
				DialogMgr.queueDialog( "EnhanceRecommender" );
				UserPrompts.EnhanceCounts ++;
				// Waits in 5 second steps until no window animation plays and the current window
				// has stopped rendering. It then sleeps an hour before re-checking the loop
				// condition.
				while( WindowMgr.isAnimationPlaying || ( WindowMgr.current != null && WindowMgr.current.IsRendering ) )
				{
					yield return new WaitForSeconds( 5f );
				}
				yield return new WaitForSeconds( Wait_Hour );
			}
		}
	}
	private IEnumerator EquipPrompt()
	{
		if( UserManager.IsInGreenMode )
		{
			yield break;
		}
		while ( !UserPrompts.ServerResponsed )
		{
			yield return new WaitForFixedUpdate();
		}
		while( UserPrompts.TodayEquips < Count_Equip )
		{
			if( IsEquipPromptOn == false )
			{
				yield return new WaitForSeconds( 1f );
			}
			else
			{
				// isMatch holds only when the two fight counters sum to exactly 1, for example
				// ranknum 1 and roomnum 0.
				bool isMatch = UserManager.fightStat.ranknum + UserManager.fightStat.roomnum == 1;
				if( isMatch && !GlobalConfigs.isInReview )
				{
					// After queuing, the code zeroes TodayWins and TodayLoses and re-checks after
					// a minute; without a match it retries hourly.
					UserPrompts.TodayEquips ++;
					UserPrompts.EquipCounts ++;
					DialogMgr.queueDialog( "Remainder" );
					UserPrompts.TodayWins = 0;
					UserPrompts.TodayLoses = 0;
					yield return new WaitForSeconds( Wait_Gap );
				}
				else
				{
					yield return new WaitForSeconds( Wait_Hour );
				}
			}
		}
	}
	private bool IsEnhancePromptOn
	{
		get
		{
			return IsNonDisturbing && !IsConsuming && !IsEnhancing;
		}
	}
	private bool IsEquipPromptOn
	{
		get
		{
			Window win = WindowMgr.current;
			if( win != null )
			{
				// Equip prompts are also held back in these room, table, qualifying and bot
				// windows, on top of the enhance conditions.
				if( win.name.Equals( "RoomWindow" ) || win.name.Equals( "TableWindow" ) 
					|| win.name.Equals( "QualifyingWindow" ) || win.name.Equals( "BotLevelWindow" )
					|| win.name.Equals( "BotRoomWindow" ) )
				{
					return false;
				}
			}
			return IsNonDisturbing && !IsConsuming && !IsEnhancing;
		}
	}
	private bool IsConsuming
	{
		get
		{
			Window win = WindowMgr.current;
			if( win != null )
			{
				if( win.name.Equals( "RechargeWindow" ) || win.name.Equals( "StoreWindow" ) 
					|| win.name.Equals( "RouletteWindow" ) || win.name.Equals( "ActivityForm" ) 
					|| win.name.Equals( "BarrackWindow" ) || win.name.Equals( "RolePurchase" )
					|| win.name.Equals( "WeekCardWindow" ) )
				{
					return true;
				}
			}
			return false;
		}
	}
	private bool IsEnhancing
	{
		get
		{
			Window win = WindowMgr.current;
			if( win != null )
			{
				if( win.name.Equals( "UpgradeListWindow" ) || win.name.Equals( "PromoteWindow" ) 
					|| win.name.Equals( "NewPromoteWindow" ) || win.name.Equals( "EquipWindow" ) )
				{
					return true;
				}
			}
			
			FForm form = FormMgr.Current;
			if( form != null )
			{
				if( form.name.Equals ("SlotForm") )
				{
					return true;
				}
			}
			return false;
		}
	}
	private bool IsNonDisturbing
	{
		get
		{
			// Green mode, or any pending dialog, form or modal, counts as disturbing.
			return !UserManager.IsInGreenMode && DialogMgr.IsEmpty && FormMgr.IsEmpty && ModalMgr.IsEmpty;
		}
	}
}
