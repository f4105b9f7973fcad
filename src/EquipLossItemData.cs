public class EquipLossItemData
{
    public int itemid;

    /// <summary>
    /// 装备耐久损失
    /// </summary>
    public int durableloss;
}
