/*
 * Builds the reward text for roulette results and shows it in the winner list. WinnerInfo.From
 * turns a lottery id and value into a localized message, or into an empty string that callers
 * treat as nothing to show. WinnerListItem renders each name and content pair at once, and
 * WinnerListMgr is the list component that RoulettePanel fills.
 */
using System.Collections.Generic;

using com.syvanex.shop;

public sealed class WinnerInfo
{
    public WinnerInfo()
    {
    }
    
    /// <summary>
    /// The first positive field, checked in the order gold, honor, gem, exp, coupon, poolRatio,
    /// picks the award word, so a lottery with both gold and gem reads as gold. fps picks the
    /// MSG8_4 or MSG8_5 template, otherwise MSG8_6 is used. Items count only when onlyCurrency is
    /// false: one item returns MSG7_1 with the item name, and several use MSG8_6 with value and
    /// name.
    /// </summary>
    public static string From(int lotteryid, int value, bool fps, bool onlyCurrency = false)
    {
        var g = GameData.instance.GetGemLottery(lotteryid);
        if (g != null)
        {
            int str_id = fps ? (int)STR.ROULETTE_AWARD_BROADCAST_MSG8_4 : (int)STR.ROULETTE_AWARD_BROADCAST_MSG8_6;
            string strAward = string.Empty;
            
            if (g.gold > 0)
            {
                strAward = TextPool.GetConcept((int)ConceptID.CONCEPT_MONEY);
            }
            else if (g.honor > 0)
            {
                strAward = TextPool.GetConcept((int)ConceptID.CONCEPT_HONOUR);
            }
            else if (g.gem > 0)
            {
                strAward = TextPool.GetConcept((int)ConceptID.CONCEPT_DIAMOND);
            }
            else if (g.exp > 0)
            {
                strAward = TextPool.GetConcept((int)ConceptID.CONCEPT_EXP);
            }
            else if (g.coupon > 0)
            {
                strAward = TextPool.GetConcept((int)ConceptID.CONCEPT_PASS);
            }
			else if (g.poolRatio > 0)
			{
                str_id = fps ? (int)STR.ROULETTE_AWARD_BROADCAST_MSG8_5 : (int)STR.ROULETTE_AWARD_BROADCAST_MSG8_6;
				strAward = TextPool.GetConcept((int)ConceptID.CONCEPT_DIAMOND);
			}
            else if (!onlyCurrency)
            {
			    // Lottery id 25 always gets the lucky-ticket text.
			    if (g.id == 25)
			    {
				    return TextPool.Get((int)STR.ROULETTE_AWARD_BROADCAST_MSG7_1, TextPool.GetConcept((int)ConceptID.CONCEPT_LUCKY_TICKET));
			    }
                if (g.itemNum > 0)
                {
                    var item = GameData.instance.getItem(g.item);
                    if (g.itemNum == 1) 
                    {
                        return TextPool.Get((int)STR.ROULETTE_AWARD_BROADCAST_MSG7_1, item.name);
                    }
                    else
                    {
                        str_id = (int)STR.ROULETTE_AWARD_BROADCAST_MSG8_6;
                        strAward = item.name;
                    }
                }
            }
		    
		    if (!string.IsNullOrEmpty(strAward))
		    {
                // value fills the first placeholder of the template and the award word fills the
                // second.
                return TextPool.Get(str_id, value, strAward);
		    }
        }
        return string.Empty;
    }
}
public class WinnerListData
{
	public string name;
	public string content;
	
	public WinnerListData(string name, string desc)
	{
		this.name = name;
		this.content = desc;
	}
}
public class WinnerListItem : BaseListItem<WinnerListData>
{
	public UILabel winnerName;
	public UILabel winnerReward;
	
	public override void ForceRender()
	{
		winnerName.text = data.name;
		winnerReward.text = data.content;
	}
	
	/// <summary>
	/// Fills the labels at once and returns null, so the caller has nothing to wait for.
	/// </summary>
	public override UnityEngine.Coroutine Render(UnityEngine.MonoBehaviour coMgr)
	{
		ForceRender();
		return null;
	}
	
	protected sealed override System.Collections.IEnumerator RenderTask()
	{
		yield break;
	}
}
/// <summary>
/// RoulettePanel passes its winnerLists to this through SetDataSouce and then runs its RenderTask.
/// </summary>
public class WinnerListMgr : ListComponent<WinnerListData>
{
}
