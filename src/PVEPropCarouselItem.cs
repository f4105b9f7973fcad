/*
 * One carousel page of prop cells. Render fills the cells in order with the tab's props and clears
 * the rest, and clicking a cell toggles that prop as a buff for the user. Removing needs no
 * checks. Adding requires enough currency and respects the buff limits before the fight manager is
 * asked to add it.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

public class PVEPropCarouselItem : MonoBehaviour
{
    public PVEPropCarouselItemCell[] cells;

    public void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            UIEventListener.Get(cells[i].gameObject).onClick += OnPropClicked;
        }
    }
    
    void OnPropClicked(GameObject go)
    {
        PVEPropCarouselItemCell cell = go.GetComponent<PVEPropCarouselItemCell>();
        if (cell != null && cell.Data != null)
        {
            if (CurrentRoom.instance.ContainBuff(cell.Data.Id))
            {
                FightManager.RemoveBuff(cell.Data.Id);
            }
            else if (CanBuy(cell.Data))
            {
                // Only one team buff is allowed at a time, and notice 676 is shown when one is
                // already held.
                if (cell.Data.isTeam != 0)
                {
                    if (CurrentRoom.instance.UserTeamBuff() != null)
                    {
                        Callboard.Show(676);
                        return;
                    }
                }
                else
                {
                    int curCount = CurrentRoom.instance.UserBuffCount;
                    // Personal buffs are capped at 4, and at 3 for users with VipStatus below 1;
                    // for example, a non-VIP user with 3 buffs gets notice 706.
                    if (curCount >= 4)
                    {
                        Callboard.Show(705);
                        return;
                    }
                    if (UserManager.VipStatus < 1 && curCount == 3)
                    {
                        Callboard.Show(706);
                        return;
                    }
                }
                FightManager.AddBuff(cell.Data.Id);
            }
        }
    }
	
    /// <summary>
    /// Checks only the first nonzero price, in the order gem, blood gem, gold. The balance must
    /// cover that price plus the room account's amount in the same currency; for example, a 50-gem
    /// prop with 30 in the account needs 80. A prop with no price passes.
    /// </summary>
    static bool CanBuy(InitialProp prop)
    {
        if (prop.gem > 0)
        {
            if (UserManager.GetGem() >= (prop.gem + CurrentRoom.instance.Account.gems))
            {
                return true;
            }
            Callboard.Show(30);
            return false;
        }
        
        if (prop.bloodGem > 0)
        {
            if (UserManager.GetHornor() >= (prop.bloodGem + CurrentRoom.instance.Account.honors))
            {
                return true;
            }
            Callboard.Show(29);
            return false;
        }
        
        if (prop.gold > 0)
        {
            if (UserManager.GetMoney() >= (prop.gold + CurrentRoom.instance.Account.golds))
            {
                return true;
            }
            Callboard.Show(31);
            return false;
        }
        return true;
    }

    public IEnumerator Render(int tab)
    {
        int propIdx = 0;
        LinkedList<InitialProp> props = GameData.instance.GetInitProps(tab);
        if (props != null)
        {
            foreach (var e in props)
            {
                // The tab must hold no more props than there are cells.
                cells[propIdx++].Render(e);
            }
        }
		
        while (propIdx < cells.Length)
        {
            cells[propIdx++].Clear();
        }

        yield break;
    }
}
