using System.Collections;

/// <summary>
/// A line's row in the line window: its number and how full it is.
/// </summary>
public class LineListItem : BaseListItem<LineItemData>
{
	public UILabel line;
	public UILabel players;

	protected override IEnumerator RenderTask()
	{
		line.text = data.line.ToString();
		players.text = data.playernum + "/" + data.maxnum;
		yield break;
	}
}
