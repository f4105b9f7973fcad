using System;

/// <summary>
/// A price row: what something costs in each currency.
/// </summary>
[Serializable]
public class Price
{
	public int id;
	public int gem;
	public int bloodGem;
	public int gold;
}
