/*
 * A gnet.Protocol message of roomid, waitnum, position, priornum and map; Process forwards it to
 * FightManager.Response.
 */
namespace com.syvanex.fight
{
	public class ScWaitWatchInfo : gnet.Protocol
	{
		public int roomid;
		public int waitnum;
		public int position;
		public int priornum;
		public int map;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
