/// <summary>
/// An int as a list item's data (lists hold reference types).
/// </summary>
public class IntWraper
{
	public int value;

	public IntWraper(int value)
	{
		this.value = value;
	}

	public static implicit operator int(IntWraper w)
	{
		return w.value;
	}

	public static implicit operator IntWraper(int value)
	{
		return new IntWraper(value);
	}
}
