using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The depot: the items of the current weapon group. Opened for picking (isPickingEquip) it
/// shows the equip button, and pickEquip goes back to the window that opened it. isShowDecoration
/// and isShowGift open it on the goods group.
/// </summary>
public class DepotWindow : Window
{
	public DepotListMgr list;
	public GameObject equip;

	public bool isPickingEquip;
	public bool isShowDecoration;
	public bool isShowGift;

	public override void Awake()
	{
		base.Awake();
		CurrentDepot.onWeaponTabChanged += OnTabChanged;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		CurrentDepot.onWeaponTabChanged -= OnTabChanged;
	}

	protected override IEnumerator RenderTask()
	{
		equip.SetActive(isPickingEquip);
		if (isShowDecoration || isShowGift)
		{
			CurrentDepot.ChangeWeaponGroup(4);
			isShowDecoration = isShowGift = false;
		}
		list.SetDataSouce(CurrentDepot.filteredItems);
		yield return StartCoroutine(list.RenderTask());
	}

	void OnTabChanged()
	{
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(Render());
		}
	}

	public void pickEquip(Item item)
	{
		isPickingEquip = false;
		WindowMgr.GoBack(gameObject);
	}
}
