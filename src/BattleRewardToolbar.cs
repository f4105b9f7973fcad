/// <summary>
/// 战斗结算工具栏-放弃了
/// </summary>
public class BattleRewardToolbar : IToolbar
{
    /// <summary>
    /// 装备损失
    /// </summary>
    public void onEquipLoss()
    {
        
    }

    /// <summary>
    /// 战斗记录
    /// </summary>
    public void onRecord()
    {
        
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void onBack()
    {
        
    }

    /// <summary>
    /// 修理面板
    /// </summary>
    public void onRepair()
    {
        
    }
}
