namespace client
{
	/// <summary>
	/// Game mode ids of the rule tables that the code tests by name.
	/// </summary>
	public static class GameMode
	{
		public const int BombKill = 2;
		public const int dancing = 14;
	}
}
