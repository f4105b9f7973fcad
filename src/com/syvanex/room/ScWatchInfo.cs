/*
 * Three ints, ready, current and maxim; Process passes them on to FightManager.
 */
namespace com.syvanex.room
{
	public class ScWatchInfo : gnet.Protocol
	{
		public int ready;
		public int current;
		public int maxim;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
