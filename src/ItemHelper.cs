using com.syvanex.data;

/// <summary>
/// Which currency a shop row is sold for.
/// </summary>
public static class ItemHelper
{
	public static bool isBloodGem(Shop shop)
	{
		return shop.bloodGem > 0;
	}

	public static bool isGem(Shop shop)
	{
		return shop.gem > 0;
	}

	public static bool isVirtual(Shop shop)
	{
		return shop.gold > 0;
	}
}
