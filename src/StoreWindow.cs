using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The store: the shop items of the selected group; buy buys one of the selected item when the
/// player can pay for it.
/// </summary>
public class StoreWindow : Window
{
	public ShopListMgr list;
	public GameObject buy;

	int group = 1;
	int commodityid = -1;

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(buy).onClick += OnBuy;
	}

	/// <summary>
	/// Opens on group; kind is the tab inside the group, commodityid the shop item to select.
	/// </summary>
	public void SetSelectedState(int group, int kind = -1, int commodityid = -1)
	{
		this.group = group;
		this.commodityid = commodityid;
	}

	protected override IEnumerator RenderTask()
	{
		List<Shop> items = new List<Shop>();
		foreach (Shop shop in GameData.instance.shopItems.Values)
		{
			if (shop.group == group)
			{
				items.Add(shop);
			}
		}
		list.SetDataSouce(items);
		yield return StartCoroutine(list.RenderTask());
		Shop selected = items.Find(s => s.id == commodityid);
		if (selected != null)
		{
			list.SetSelectedItem(selected);
		}
	}

	void OnBuy(GameObject go)
	{
		Shop shop = list.selectedData;
		if (shop != null && UserManager.CanBuy(shop, 1))
		{
			GsServer.Instance.Send(new com.syvanex.shop.CsBuy(shop.id, 1));
		}
	}
}

/// <summary>
/// The store's list of shop items.
/// </summary>
public class ShopListMgr : ListComponent<Shop>
{
}

/// <summary>
/// A shop item's row: its name and gem and gold prices.
/// </summary>
public class ShopListItem : BaseListItem<Shop>
{
	public UILabel itemName;
	public UILabel price;

	protected override IEnumerator RenderTask()
	{
		Item item = GameData.instance.getItem(data.itemId);
		itemName.text = item != null ? item.name : string.Empty;
		price.text = data.gem > 0 ? data.gem.ToString() : data.gold.ToString();
		yield break;
	}
}
