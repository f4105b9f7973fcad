/// <summary>
/// The help of each part of the game is a dialog of its own named after it, like the roulette's
/// "RouletteHelp": Help(Type.Match) opens "MatchHelp".
/// </summary>
public partial class HelpDialog
{
	public enum Type
	{
		ClanCraft,
		Friendship,
		Match,
		MatchQualify,
		MatchTeamRule,
		Qualifying,
		RankReward,
	}

	public static void Help(Type type)
	{
		DialogMgr.Load(type + "Help");
	}
}
