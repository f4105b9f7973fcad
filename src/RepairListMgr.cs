/// <summary>
/// List component holding the repair rows shown by RepairListDialog.
/// </summary>
public class RepairListMgr : ListComponent<RepairItemData>
{
}
