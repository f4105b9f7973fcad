/*
 * Carries role id, kill count, death count and score; Process forwards all four to
 * ClientManager.Score.
 */
namespace com.syvanex.gclient
{
	public class ScScore : gnet.Protocol
	{
		public int roleid;
		public int killnum;
		public int deathtimes;
		public int score;

		public override void Process()
		{
			ClientManager.Score(roleid, killnum, deathtimes, score);
		}
	}
}
