/*
 * Refreshes list entries whose item id appears among the given changed items. For each id, only
 * the first matching rendered entry is invalidated.
 */
using System.Collections.Generic;
using com.syvanex.data;
using com.syvanex.item;

/// <summary>
/// 仓库列表
/// </summary>
public class DepotListMgr : ListComponent<com.syvanex.data.Item> {
	public void Change (LinkedList<com.syvanex.item.Item> items)
	{
		foreach(var item in items) {
			foreach(DepotListItem depotItem in renderedItems) {
				if (depotItem.data.id == item.id) {
					depotItem.Invalidate();
					break;
				}
			}
		}
	}
}
