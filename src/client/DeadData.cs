/*
 * Holds a countdown value together with hp and ac values.
 */
namespace client
{
	public struct DeadData
	{
		public DeadData(int countdown, int hp, int ac)
		{
			this.countdown = countdown;
			this.hp = hp;
			this.ac = ac;
		}

		public int countdown;

		public int hp;

		public int ac;
	}
}
