/*
 * FightResultInfo holds side, killcount, diecount, starscore and equipbeststar as plain integers.
 */
namespace com.syvanex.fight
{
	public class FightResultInfo
	{
		public int side;
		public int killcount;
		public int diecount;
		public int starscore;
		public int equipbeststar;
	}
}
