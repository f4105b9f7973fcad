/// <summary>
/// Price ids of the currencies.
/// </summary>
public static class Money
{
	public const int Dimond = 1;
}
