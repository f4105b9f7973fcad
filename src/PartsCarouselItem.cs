/*
 * Fills one page of part slots: it binds and renders the slots for ids from startIndex to the page
 * end, then loads their icons one at a time, 0.05 seconds apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartsCarouselItem : MonoBehaviour
{
    public PartItemSolt[] itemSlots;

    public IEnumerator Render(int[] partIds, int startIndex)
    {
        // The page end is capped by both the id count and the slot count; e.g. 25 ids from index
        // 24 use one slot.
        for (int i = startIndex, imax = Math.Min(partIds.Length, startIndex + itemSlots.Length), j = 0; i < imax; i++, j++)
        {
            var itemSlot = itemSlots[j];

            itemSlot.SetDataSource(partIds[i]);
            itemSlot.Render();
            NGUITools.SetActive(itemSlot.gameObject, true);
        }
        for (int i = startIndex, imax = Math.Min(partIds.Length, startIndex + itemSlots.Length), j = 0; i < imax; i++, j++)
        {
            var itemSlot = itemSlots[j];

            yield return StartCoroutine(itemSlot.PostRender());
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void OnDisable()
    {
        for (var i = 0; i < itemSlots.Length; i++)
        {
            itemSlots[i].gameObject.SetActive(false);
        }
    }
}
