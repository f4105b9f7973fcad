using com.syvanex.data;

/// <summary>
/// Weapon strengthening: the promote screen's state and what the player holds toward it.
/// </summary>
public static class Strengthener
{
	public static int currentPage;
	public static int PromoteType;

	/// <summary>
	/// How far the gun's model is strengthened: the version the player holds, 0 for none.
	/// </summary>
	public static int GetGunProgress(int id)
	{
		Item item = GameData.instance.getItem(id);
		return item == null ? 0 : System.Math.Max(0, DepotManager.GetCurrentVersion(item.modelType));
	}

	/// <summary>
	/// The pieces of the part the player holds.
	/// </summary>
	public static int GetPieces(Part part)
	{
		return DepotManager.GetItemCount(part.chip);
	}
}
