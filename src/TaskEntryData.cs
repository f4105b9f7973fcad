/// <summary>
/// Holds a daily task together with its progress and an index.
/// </summary>
public class TaskEntryData
{
	public com.syvanex.data.DailyTask task;
	public int progress;
	public int index;
}
