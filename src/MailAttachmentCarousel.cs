/*
 * Shows a mail's attachments across carousel slots. Render sets the slot count and activates the
 * first slot, and each activated slot renders its part of the attachment list.
 */
using System.Collections;
using UnityEngine;

public class MailAttachmentCarousel : MonoBehaviour
{
    public ListCarousel carousel;

    MailAttachmentCarouselItem activeSlot;

    protected void Awake()
    {
        carousel.onActivePosition += onActivePosition;
    }

    public IEnumerator Render()
    {
        // Ceiling division by four: 5 attachments give 1 + 4 / 4 = 2 slots, and 4 give 1.
        carousel.SetItemCount(1 + (MailManager.MailDetail.attachlist.Count - 1) / 4);
        carousel.SetActivePosition(0);
        yield break;
    }

    void onActivePosition(GameObject previous, GameObject selectedItem, int position)
    {
        StartCoroutine(RenderTab(selectedItem, position));
    }

    IEnumerator RenderTab(GameObject selectedItem, int position)
    {
        activeSlot = selectedItem.GetComponent<MailAttachmentCarouselItem>();
        yield return StartCoroutine(activeSlot.Render(position));
    }
}
