// Stand-in for the game server's database: the room battle's settings, seeded from GameServer.json ("battle"),
// and the exp of each rank ("rankExp") that a fight's exp raises the role's rank by.
namespace GameServer
{
	public class BattleSettings
	{
		// seconds: the wait for the members to load the map, the prepare before each round, the
		// wait of the dead before rebirth, the round when its rule has none, the pause between rounds,
		// and the room connection's keep-alive (the client drops a room silent for 10 seconds)
		public int loadTime;
		public int prepareTime;
		public int reliveTime;
		public int roundTime;
		public int roundPause;
		public int keepAlive;
		// a fighter's health at birth, and his height (a blast is measured to the middle of his body)
		public double hp;
		public double bodyHeight;
		// the score of a kill, and what a head shot adds to it
		public int killScore;
		public int headshotScore;
		// a landing faster than the safe speed hurts (fallDamage per unit of speed beyond it)
		public double fallSafeSpeed;
		public double fallDamage;
		// the durability points a fight wears off each item a fighter wore
		public int wear;
		// the fight's reward: exp (the score plus the win's or the loss's), money (per kill plus the win's or the loss's)
		public int winExp;
		public int loseExp;
		public int killMoney;
		public int winMoney;
		public int loseMoney;
	}

	public partial class State
	{
		public BattleSettings battle = new BattleSettings();
		// the exp each rank starts at (rankExp[n - 1] for rank n)
		public System.Collections.Generic.List<int> rankExp = new System.Collections.Generic.List<int>();

		// The role's rank raised to what its exp has reached (never lowered); true when it rose.
		public bool RaiseRank(Role r)
		{
			int rank = r.rank;
			while (r.rank < rankExp.Count && r.exp >= rankExp[r.rank])
				r.rank++;
			return r.rank > rank;
		}
	}
}
