/// <summary>
/// 装备损失链表
/// </summary>
public class EquipLossListMgr : ListComponent<EquipLossItemData>
{
}
