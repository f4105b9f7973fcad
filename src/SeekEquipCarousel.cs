/*
 * Binds a paged carousel to the seek weapon groups. Render sizes the carousel to the page count
 * and activates page 0, and each activation event gives the shown page's SeekEquipSlot its page
 * index to fill.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.data;

public class SeekEquipCarousel : MonoBehaviour {
	
	public ListCarousel carousel;
    private SeekEquipSlot activeSlot;
	
	public void Awake()
	{
		carousel.onActivePosition += onActivePosition;
	}

    public IEnumerator Render()
    {
        // Each carousel page shows NumOfEquip groups; for example 9 groups give (9+3)/4 = 3 pages.
        carousel.SetItemCount((GameData.instance.SeekWeaponGroupCount + SeekEquipSlot.NumOfEquip - 1) / SeekEquipSlot.NumOfEquip);
        carousel.SetActivePosition(0, true);
        yield break;
    }

    void onActivePosition(GameObject previous, GameObject selectedItem, int position)
    {
        StartCoroutine(RenderTab(selectedItem, position));
    }

    IEnumerator RenderTab(GameObject selectedItem, int position)
    {
        // activeSlot holds the slot of the most recently activated page.
        activeSlot = selectedItem.GetComponent<SeekEquipSlot>();
        yield return StartCoroutine(activeSlot.Render(position));  
    }
}
