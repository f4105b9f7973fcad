/// <summary>
/// 战斗结果列表
/// </summary>
public class BattleRecordListMgr : ListComponent<BattleRecordItemData>
{
}
