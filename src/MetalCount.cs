/// <summary>
/// How many gold, silver and bronze medals a player holds.
/// </summary>
public class MetalCount
{
	public int gold;
	public int silver;
	public int tong;
}

public enum MetalLevel
{
	Gold = 1,
	Silver = 2,
	Tong = 3,
}
