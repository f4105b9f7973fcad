/*
 * Keeps a single highlighted chip row: the previous row is cleared, then the newly selected row is
 * highlighted and its data becomes the selection.
 */
using UnityEngine;

public class ChipsList : ListComponent<ChipListInfo>
{
    protected override void onSelected(GameObject sender)
    {
        BaseListItem<ChipListInfo> cSelectedItem = sender.GetComponent<BaseListItem<ChipListInfo>>();
        if (selectedItem != null)
        {
            ChipListItem item = (ChipListItem)selectedItem;
            item.IsSelected = false;
        }

        selectedItem = cSelectedItem;
        selectedData = selectedItem.data;

        ((ChipListItem)selectedItem).IsSelected = true;
    }
}
