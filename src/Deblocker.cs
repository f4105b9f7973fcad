using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// Unlocks the lobby's features by the player's level.
/// </summary>
public static class Deblocker
{
	private static Dictionary<string, Deblock> deblocks;

	public static int UserLevel
	{
		// 0 until the role's profile has come (the lobby scene may start before it)
		get { return UserManager.userInfo.pro != null ? UserManager.userInfo.pro.rank : 0; }
	}

	/// <summary>
	/// Whether the feature is open at the player's level; a feature with no row is always open.
	/// With prompt, a closed feature tells the level it opens at.
	/// </summary>
	public static bool CheckOpen(string name, bool prompt)
	{
		if (deblocks == null) {
			deblocks = new Dictionary<string, Deblock>();
			foreach (Deblock deblock in Config.getCfgData<DeblockMgr>().Deblock) {
				deblocks[deblock.name] = deblock;
			}
		}
		Deblock found;
		if (!deblocks.TryGetValue(name, out found) || UserLevel >= found.level) {
			return true;
		}
		if (prompt) {
			Callboard.Show(found.tip, found.level);
		}
		return false;
	}
}
