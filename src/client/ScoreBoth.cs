/*
 * Pairs an actives count with a passives count.
 */
namespace client
{
	public struct ScoreBoth
	{
		public ScoreBoth(int actives, int passives)
		{
			this.actives = actives;
			this.passives = passives;
		}

		public int actives;

		public int passives;
	}
}
