/*
 * Carousel slot that fills its cells with one page of the open mail's attachments and clears any
 * cells left over.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.mail;
using UnityEngine;

public class MailAttachmentCarouselItem : MonoBehaviour
{
    public const int Count = 4;
    public MailAttachmentCarouselItemCell[] cells;

    public IEnumerator Render(int tab)
    {
        var idx = 0;
        // Example: 6 attachments, 4 cells and tab 1 give the range 4 to 6, so cells 0 and 1 are
        // filled and cells 2 and 3 cleared.
        var cell = cells.Length * tab;
        var end = Mathf.Min(cell + cells.Length, MailManager.MailDetail.attachlist.Count);
        while (idx < cells.Length && cell < end)
        {
            cells[idx].Render(MailManager.MailDetail.attachlist[cell]);
            ++idx;
            ++cell;
        }

        while (idx < cells.Length)
        {
            cells[idx].Clear();
            ++idx;
        }
        yield break;
    }
}
