/// <summary>
/// List component of the timed item ids shown by TimeLimit.
/// </summary>
public class TimeLimitList : ListComponent<IntWraper> { }
