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

/// <summary>
/// A row of the past seasons: its number.
/// </summary>
public class MatchSeasonItem : BaseListItem<MatchSeasonItemData>
{
	public UILabel label;

	protected override System.Collections.IEnumerator RenderTask()
	{
		label.text = data.idx.ToString();
		yield break;
	}
}
