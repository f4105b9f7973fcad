/// <summary>
/// The fusion targets to choose from.
/// </summary>
public class GoalChipList : ListComponent<GoalChipInfo>
{
}

/// <summary>
/// A fusion target: the part it gives, the chips it takes and how many are held.
/// </summary>
public class GoalChipInfo
{
	public int id;
	public int exchange;
	public int amount;
}
