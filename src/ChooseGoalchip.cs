/*
 * Lets the player pick a goal chip from the fusion table and reports the picked part id through
 * goalSelected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChooseGoalchip : Dialog {
    public Action<int> goalSelected;

    public GoalChipList goalChipList;

    public override void Awake()
    {
        base.Awake();
        goalChipList.onItemSelected += GoalChipListOnOnItemSelected;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        goalChipList.Reset(true);
    }
    /// <summary>
    /// Builds one entry per fusion with a nonzero exchange value, pairing the fusion's part id with
    /// the depot count of the fusion's key, then binds and renders the list.
    /// </summary>
    public void OnShowDialog()
    {
        List<GoalChipInfo> items = new List<GoalChipInfo>();
        foreach (var pair in GameData.instance.fusions)
        {
            if (pair.Value.exchange == 0)
            {
                continue;
            }
            GoalChipInfo chipInfo = new GoalChipInfo();
            chipInfo.id = pair.Value.partsId;
            chipInfo.exchange = pair.Value.exchange;
            chipInfo.amount = DepotManager.GetItemCount(pair.Key);
            items.Add(chipInfo);
        }
        goalChipList.SetDataSouce(items);
        StartCoroutine(goalChipList.RenderTask());
    }

    void GoalChipListOnOnItemSelected(BaseListItem<GoalChipInfo> baseListItem)
    {
        // The dialog hides before the callback runs, and the callback receives the part id stored
        // in the entry.
        DialogMgr.Hide(this);
        if (goalSelected != null)
        {
            goalSelected(baseListItem.data.id);
        }
    }
}
