/// <summary>
/// Typed list binding for the recharge window's offers.
/// </summary>
public class RechargeList : ListComponent<RechargeInfo>
{
}
