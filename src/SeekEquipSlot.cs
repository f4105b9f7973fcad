/*
 * Fills one carousel page with up to NumOfEquip weapon group tiles and clears the leftover tiles.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.data;

public class SeekEquipSlot : MonoBehaviour
{
    public const int NumOfEquip = 4;
	public SeekEquipItem[] items;

    public IEnumerator Render(int tab)
    {
        // Counts the items on this page: with 9 groups, page 2 gets min(12, 9) - 8 = 1 item, and
        // the loop below clears the other tiles.
        int count = Mathf.Min((tab + 1) * NumOfEquip, GameData.instance.SeekWeaponGroupCount) - tab * NumOfEquip;
        for (int i = 0; i < count; ++i)
        {
            int pos = tab * NumOfEquip + i;
            SeekWeaponGroup group = GameData.instance.GetSeekWeaponByIndex(pos);
            yield return StartCoroutine(items[i].Render(pos, group));
        }

        while (count < items.Length)
        {
            items[count++].Clear();
        }
    }
}
