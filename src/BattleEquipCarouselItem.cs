/*
 * Renders one carousel page holding equipment sets page*2 and page*2+1. When there is no second
 * set, such as with 3 sets on page 1, the second slot's collider is disabled so it can't be
 * clicked, and only the first slot renders.
 */
using System.Collections;

using UnityEngine;

using com.syvanex.equip;
using com.syvanex.data;

public class BattleEquipCarouselItem : MonoBehaviour
{
	public BattleEquipItemSlot[] itemSlot;		

	public IEnumerator Render(int page)
	{
		int tab = page * 2;

		if (EquipManager.EquipCount <= tab + 1)
		{          
			itemSlot[1].collider.enabled = false;
			yield return StartCoroutine(itemSlot[0].Render(tab));
		} else {
			itemSlot[1].collider.enabled = true;
			yield return StartCoroutine(itemSlot[0].Render(tab));
			yield return StartCoroutine(itemSlot[1].Render(tab + 1));
		} 
	}
}
