/// <summary>
/// The kinds of draw: common (honour), super (gems) and the big draw.
/// </summary>
public enum GachaType
{
	Low,
	Mid,
	High,
}
