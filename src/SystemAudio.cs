/// <summary>
/// The system voice events (files under Sound/Voice/System/), preloaded at a battle's start.
/// </summary>
public static class SystemAudio
{
	public static readonly string[] Events =
	{
		"Bomb_Plant", "Bomb_Defuse", "Bomb_Pick", "Bomb_Drop",
		"Round_Start", "Round_Draw", "Win_Alliance", "Win_Rebels",
	};
}
