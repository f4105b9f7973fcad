/*
 * Equipment carousel that also shows the picked set's scores in a detail view. Start hooks the
 * carousel and every slot. Render sizes the carousel to two sets per page and opens the first
 * page, whose activation renders that page and picks its first slot.
 */
using UnityEngine;

using com.syvanex.equip;
using com.syvanex.data;

public class BattleEquipCarousel : MonoBehaviour
{
    DynamicListCarousel     mCarousel;

    public BattleEquipDetail equipDetail;
 
    BattleEquipItemSlot       curItemSlot;

	public void Start()
	{ 
		mCarousel   = this.GetComponent<DynamicListCarousel>(); 
		mCarousel.onActivePosition  += this.onActivePosition;
           
		foreach (var go in mCarousel.items)
		{
			var item = go.GetComponent<BattleEquipCarouselItem>();
			foreach (var slot in item.itemSlot)
			{
				UIEventListener.Get(slot.gameObject).onClick += onEquipPick;
			}
		}
	}

	public void Render()
	{
		mCarousel.SetItemCount ((EquipManager.EquipCount + 1) / 2);
		mCarousel.SetActivePosition (0, true);
	}

    void onActivePosition(GameObject previous, GameObject selectedItem, int position)
    {
		var item = selectedItem.GetComponent<BattleEquipCarouselItem>();
        // The page renders as a coroutine, so the first slot is picked before its contents finish
        // loading.
        StartCoroutine(item.Render(position));
		onEquipPick(item.itemSlot[0].gameObject);
    }

    public void onEquipPick(GameObject sender)
    {
        var select = sender.GetComponent<BattleEquipItemSlot>();
        // Re-picking the current slot only re-applies its highlight; the detail is not rendered
        // again.
        if (curItemSlot == select) {

			curItemSlot.ActiveHighlight(true);
            return;
        }
        if (curItemSlot != null)
        {
            curItemSlot.ActiveHighlight(false);           
        }

        curItemSlot = select;
        curItemSlot.ActiveHighlight(true);
		// Hidden slots (tab -1) still take the highlight but update no detail and fire no
		// callback.
		if(select.tab < 0)
		{
			return;
		}

		equipDetail.Render(select.tab);
        if(null != GameUIFacade.onPickEquip)
        {
            GameUIFacade.onPickEquip(select.tab);
        }
    }
}
