/// <summary>
/// Why a firing-range run ended.
/// </summary>
public enum RangeStyle
{
	NoTime,
	NoAmmo,
	NoHP,
}
