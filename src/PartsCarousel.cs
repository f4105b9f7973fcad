/*
 * Pages part ids across a carousel, 12 per page, and renders the page that becomes active,
 * remembering it in Strengthener.currentPage.
 */
using UnityEngine;

public class PartsCarousel : MonoBehaviour
{
    private const int PART_ITEM_SLOT = 12;
    
    private DynamicListCarousel mCarousel;
    private int[] partIds;

    public void Awake()
    {
        mCarousel = NGUITools.GetInChild<DynamicListCarousel>(gameObject);
        mCarousel.onActivePosition += onActivePosition;
    }

    public void Render(int[] partIds)
    {
        mCarousel.indicator.hideInactive = true;
        // Ceiling division: 25 ids give (25 + 11) / 12 = 3 pages, and an empty array gives 0.
        mCarousel.SetItemCount((partIds.Length + PART_ITEM_SLOT - 1) / PART_ITEM_SLOT);

        // Stored before the position is set, since the activation callback reads it.
        this.partIds = partIds;
        mCarousel.SetActivePosition(Strengthener.currentPage, true);
    }

    private void onActivePosition(GameObject previous, GameObject selectedItem, int position)
    {
        Strengthener.currentPage = position;
        var item = selectedItem.GetComponent<PartsCarouselItem>();
        item.StartCoroutine(item.Render(partIds, position * PART_ITEM_SLOT));
    }
}
