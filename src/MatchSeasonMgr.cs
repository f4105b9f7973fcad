/// <summary>
/// The league's past seasons, newest first.
/// </summary>
public class MatchSeasonMgr : ListComponent<MatchSeasonItemData>
{
}

/// <summary>
/// One past season, by number.
/// </summary>
public class MatchSeasonItemData
{
	public int idx;
}
