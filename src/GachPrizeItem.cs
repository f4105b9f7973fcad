using com.syvanex.data;

/// <summary>
/// A gacha prize: its details open in the item detail modal.
/// </summary>
public static class GachPrizeItem
{
	public static void ShowDetails(int gachaId)
	{
		GemGacha gacha;
		if (GameData.instance.gachas.TryGetValue(gachaId, out gacha))
		{
			Item item = GameData.instance.getItem(gacha.itemId);
			if (item != null)
			{
				((ItemDetailModal)ModalMgr.Load("PackItem")).ShowItem(item);
			}
		}
	}
}
