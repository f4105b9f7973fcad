using com.syvanex.data;

/// <summary>
/// A room's mode as it is named: a special rule (equipment limit) has its own name, else the
/// mode's.
/// </summary>
public static class EquipCondition
{
	public static string GetModeName(int gamemode, int equiplimit)
	{
		if (equiplimit > 0)
		{
			SpecialRule rule = CsGameRuleMgr.instance.GetSpecialRule(equiplimit);
			if (rule != null) return rule.name;
		}
		GameMode mode = CsGameRuleMgr.instance.getMode(gamemode);
		return mode != null ? mode.name : string.Empty;
	}
}
