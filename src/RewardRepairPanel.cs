/*
 * Shows the local player's repair cost as a counting animation. Render sets its start value from
 * the fight detail. While enabled, repairing the last equipment animates the value to 0. Repairing
 * a single item subtracts that item's stored repair cost, clamped at 0, and animates to the new
 * total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardRepairPanel : MonoBehaviour
{
    public CountAnimation repairCost;

    public IEnumerator Render()
    {
        var fightDetail = CurrentRoom.selfFightDetail;
        if (fightDetail == null)
        {
            yield break;
        }

        repairCost.startValue = fightDetail.reparecost;
    }

    public void OnEnable()
    {
        FightManager.onRepairLastEquip += onLastEquipRepaired; 
        EquipManager.onEquipItemRepaired += onEquipItemRepair;
    }

    public void OnDisable()
    {
        FightManager.onRepairLastEquip -= onLastEquipRepaired;
        EquipManager.onEquipItemRepaired -= onEquipItemRepair;
    }

    private void onLastEquipRepaired()
    {
        // Animates the shown cost down to 0 but leaves fightDetail.reparecost unchanged.
        repairCost.valueToChange = 0;
    }

    private void onEquipItemRepair(int itemid)
    {
        var fightDetail = CurrentRoom.selfFightDetail;
        if (fightDetail == null)
        {
            return;
        }

        int loss;
        fightDetail.durableloss.TryGetValue(itemid, out loss);
        var item = GameData.instance.getItem(itemid);
        // Items not in GameData are ignored.
        if (item == null)
        {
            return;
        }

        int cost;
        if(CurrentRoom.equipRepairCost.TryGetValue(itemid, out cost))
        {
            // e.g. reparecost 100 with cost 30 gives 70, and cost 150 gives 0 after the clamp; the
            // entry is then removed so repairing the same item again subtracts nothing.
            if (cost > 0)
            {
                fightDetail.reparecost -= cost;
                if(fightDetail.reparecost<0)
                {
                    fightDetail.reparecost = 0;
                }
                repairCost.valueToChange = fightDetail.reparecost;
                CurrentRoom.equipRepairCost.Remove(itemid);
            }
        }
    }
}
