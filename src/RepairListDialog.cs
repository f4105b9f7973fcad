/*
 * Offers to repair worn equipment. TryRepair fills the shared static repairItems list from the
 * player's package and queues this dialog only when something qualifies; OnShowDialog then binds
 * that list. The repair button sends the selected item and its gold cost to EquipManager. While
 * the dialog is enabled, each repaired notice removes that item from both the list view and
 * repairItems, and once none remain only the close button is left.
 */
using System.Collections.Generic;
using com.syvanex.equip;
using com.syvanex.item;
using UnityEngine;

public class RepairListDialog : Dialog
{
    public RepairListMgr repairs;

    public UIButton repair;

    public UIButton cancel;

    public UIButton close;

    public UILabel price;

    /// <summary>
    /// Shared between TryRepair, the list view and the repair handler, and cleared at the start of
    /// each TryRepair.
    /// </summary>
    public static readonly List<RepairItemData> repairItems = new List<RepairItemData>();

    public static void TryRepair()
    {
        RepairListDialog.repairItems.Clear();
        ICollection<Item> items = DepotManager.packageItems.Values;
        foreach (Item item in items)
        {
            com.syvanex.data.Item desc = GameData.instance.getItem(item.id);
            // An item qualifies when it has a durability limit and its duration is under 5% of it;
            // with durability 1000, that means below 50.
            if (desc != null && desc.durability > 0 && item.duration < desc.durability * 0.05)
            {
                RepairItemData data = new RepairItemData();
                data.item = item;
                data.desc = desc;
                repairItems.Add(data);
            }
        }
        if (repairItems.Count > 0)
        {
            DialogMgr.queueDialog("RepairListDialog", false);
        }
    }


    public override void Awake()
    {
        InitLoader();
        UIEventListener.Get(repair.gameObject).onClick += OnRepair;
        UIEventListener.Get(cancel.gameObject).onClick += OnClose;
        UIEventListener.Get(close.gameObject).onClick += OnClose;
        repairs.onItemSelected += OnItemSelected;
    }


    public override void OnEnable()
    {
        base.OnEnable();
        close.gameObject.SetActive(false);
        repair.gameObject.SetActive(true);
        cancel.gameObject.SetActive(true);
        // Subscribed only while enabled and removed in OnDisable, so a hidden dialog gets no
        // repair notices.
        EquipManager.onEquipItemRepaired += OnEquipItemRepaired;
    }


    public override void OnDisable()
    {
        base.OnDisable();
        EquipManager.onEquipItemRepaired -= OnEquipItemRepaired;
    }

    public void OnShowDialog()
    {
        repairs.SetDataSouce(repairItems);
        StartCoroutine(repairs.RenderTask());
    }

    void OnRepair(GameObject go)
    {
        // Does nothing until a row is selected.
        if (repairs.selectedItem != null && repairs.selectedData != null)
        {
            EquipManager.RepairItem(repairs.selectedData.item.id, repairs.selectedData.NeedGold);
        }
    }

    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
    }

    /**
     * 如果多件装备需要修复：
     * 1、成功修复一件
     * 2、提示修复成功
     * 3、移除已修复的装备
     * 如果没有装备需要修复
     * 1、屏蔽修复按钮和取消按钮
     * 2、展示关闭按钮，关闭提示框
     */
    void OnEquipItemRepaired(int itemid)
    {
        Callboard.Show(318);
        // Only the first entry with the repaired id is removed.
        for (int i = 0;i < repairItems.Count;i++)
        {
            if(repairItems[i].item.id == itemid)
            {
                repairs.Remove(repairItems[i]);
                repairItems.RemoveAt(i);
                break;
            }
        }
        if(repairItems.Count < 1)
        {
            close.gameObject.SetActive(true);
            repair.gameObject.SetActive(false);
            cancel.gameObject.SetActive(false);
        }
    }

    void OnItemSelected(BaseListItem<RepairItemData> item)
    {
        price.text = item.data.NeedGold.ToString();
    }

}
