/// <summary>
/// List container for task rows; adds nothing to ListComponent.
/// </summary>
public class TaskEntryMgr : ListComponent<TaskEntryData>
{
}
