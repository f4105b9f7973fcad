using System.Collections.Generic;

/// <summary>
/// The popups of the role's promotions: held while PopAuto is off (a roulette spin plays), dropped
/// by Clear when the account changes.
/// </summary>
public static class PromoteLegend
{
	public static bool PopAuto = true;

	private static readonly Queue<int> pending = new Queue<int>();

	public static void Clear()
	{
		pending.Clear();
	}
}
