/*
 * Request holding one value of the nested Task enum, set by the constructor.
 */
namespace com.syvanex.user
{
	public class CsGetFightReward : gnet.Protocol
	{
		/// <summary>
		/// Values are numbered from zero: Room is 0, Single is 1 and Rank is 2, so reordering the
		/// members shifts them.
		/// </summary>
		public enum Task
		{
			Room,
			Single,
			Rank,
		}

		public Task task;

		public CsGetFightReward(Task task)
		{
			this.task = task;
		}
	}
}
