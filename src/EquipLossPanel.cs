/*
 * Lists the equipment whose durability changed in the player's last fight and lets the player
 * repair the selected piece. The repair button looks up that item's cost in the room's repair-cost
 * table and asks the equip manager to repair it. While the panel is enabled, fight and equip
 * repair events start Render. Render rebuilds the list from the self fight detail and reselects
 * the item that was just repaired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;

public class EquipLossPanel : MonoBehaviour
{
    public EquipLossListMgr list;
    public UIImageButton repair;

    public void Awake()
    {
        // The click handler is bound once in Awake, unlike the event handlers, which are added in
        // OnEnable and removed in OnDisable, so it stays bound while the panel is hidden.
        UIEventListener.Get(repair.gameObject).onClick += DoRepair;
    }

    public void OnEnable()
    {
        FightManager.onRepairLastEquip += onRepairResult;
        EquipManager.onEquipItemRepaired += onEquipItemRepair;
    }

    public void OnDisable()
    {
        FightManager.onRepairLastEquip -= onRepairResult;
        EquipManager.onEquipItemRepaired -= onEquipItemRepair;
    }

    private void DoRepair(GameObject go)
    {
        EquipLossItemData data = list.selectedData;
        if (data != null)
        {
            Item item = GameData.instance.getItem(data.itemid);
            com.syvanex.item.Item equip = DepotManager.GetDynamic(data.itemid);
            if (item == null || equip == null)
            {
                return;
            }

            int cost = 0;
            // TryGetValue leaves cost at 0 when the item has no entry, so an item missing from the
            // cost table is never sent for repair, and a positive cost still has to pass
            // UserManager.CanRepair.
            CurrentRoom.equipRepairCost.TryGetValue(data.itemid, out cost);
            if (cost>0 && UserManager.CanRepair(cost))
            {
                EquipManager.RepairItem(data.itemid);
            }
        }
    }

    private void onRepairResult()
    {
        StartCoroutine(Render());
    }

    private void onEquipItemRepair(int itemid)
    {
        StartCoroutine(Render(itemid));
    }

    public IEnumerator Render(int itemid = -1)
    {
        // Rendering is skipped while the panel's object is inactive.
        if (!NGUITools.GetActive(gameObject))
        {
            yield break;
        }

        ScSelfFightDetail detail = CurrentRoom.selfFightDetail;
        if (detail == null)
        {
            yield break;
        }

        EquipLossItemData selectedItemData = null;
        Dictionary<int, int> durableloss = detail.durableloss;
        EquipLossItemData[] equiplosses = new EquipLossItemData[durableloss.Count];
        int i = 0;
        foreach (KeyValuePair<int, int> loss in durableloss)
        {
            com.syvanex.item.Item gitem = DepotManager.GetDynamic(loss.Key);
            if (gitem == null)
            {
                continue;
            }

            // Each row takes the item's current duration from its depot record; only the
            // dictionary key is used here.
            EquipLossItemData itemData = new EquipLossItemData { durableloss = gitem.duration, itemid = loss.Key };
            equiplosses[i++] = itemData;

            // From onRepairResult itemid keeps its default of -1, so no row is reselected; after a
            // single item repair the row with that id is remembered.
            if (itemid != -1 && itemid == loss.Key)
            {
                selectedItemData = itemData;
            }
        }
        list.SetDataSouce(equiplosses);
        StartCoroutine(list.RenderTask());

        // Selection is applied after the new data source is set, so it refers to an entry of the
        // rebuilt list.
        if (selectedItemData != null)
        {
            list.SetSelectedItem(selectedItemData);
        }
    }
}
