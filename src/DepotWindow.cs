using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The depot: the items of the current weapon group. Opened for picking (isPickingEquip) it
/// shows the equip button, and pickEquip goes back to the window that opened it. isShowDecoration
/// and isShowGift open it on the goods group. The selected row's item shows in the detail panel
/// of its group.
/// </summary>
public class DepotWindow : Window
{
	public DepotListMgr list;
	public DepotToolbar toolbar;
	public GameObject equip;
	public DepotWeaponDetail weaponDetail;
	public DepotArmorDetail armorDetail;
	public DepotGrenadeDetail grenadeDetail;
	public DepotAmmoDetail ammoDetail;

	public bool isPickingEquip;
	public bool isShowDecoration;
	public bool isShowGift;

	/// <summary>The toolbar's tabs by group (1 weapons, 2 armour, 3 grenades, 4 goods).</summary>
	static readonly string[] tabs = { "Weapon", "Armor", "Grenade", "Ammo" };

	public override void Awake()
	{
		base.Awake();
		CurrentDepot.onWeaponTabChanged += OnTabChanged;
		list.onItemSelected += OnItemSelected;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		CurrentDepot.onWeaponTabChanged -= OnTabChanged;
	}

	/// <summary>
	/// Opened, it shows the weapons, filtered again from the depot as it is now.
	/// </summary>
	public void OnEnable()
	{
		CurrentDepot.InitializeWeaponGroup(1, 0);
	}

	protected override IEnumerator RenderTask()
	{
		equip.SetActive(isPickingEquip);
		if (isShowDecoration || isShowGift)
		{
			CurrentDepot.ChangeWeaponGroup(4);
			isShowDecoration = isShowGift = false;
		}
		// The toolbar shows the listed group's tab, also when the window opens again.
		toolbar.Select(tabs[CurrentDepot.group - 1]);
		list.SetDataSouce(CurrentDepot.filteredItems);
		yield return StartCoroutine(list.RenderTask());
		ShowDetail(list.selectedItem != null ? list.selectedData : null);
	}

	void OnTabChanged()
	{
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(Render());
		}
	}

	void OnItemSelected(BaseListItem<Item> row)
	{
		// A row selected while the list renders is shown when the render ends.
		if (!list.refreshing)
		{
			ShowDetail(row.data);
		}
	}

	/// <summary>
	/// The detail panel of the item's group (1 weapons, 2 armour, 3 grenades, 4 goods) shows it;
	/// the others are hidden, all of them when no item is selected.
	/// </summary>
	void ShowDetail(Item item)
	{
		int group = item != null ? item.type : 0;
		DetailComponent<Item>[] details = { weaponDetail, armorDetail, grenadeDetail, ammoDetail };
		for (int i = 0; i < details.Length; ++i)
		{
			details[i].gameObject.SetActive(group == i + 1);
			if (group == i + 1)
			{
				details[i].data = item;
				StartCoroutine(details[i].Render());
			}
		}
	}

	public void pickEquip(Item item)
	{
		isPickingEquip = false;
		WindowMgr.GoBack(gameObject);
	}
}
