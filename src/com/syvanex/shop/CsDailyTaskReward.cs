/*
 * Request holding one task id, assigned in the constructor.
 */
namespace com.syvanex.shop
{
	public class CsDailyTaskReward : gnet.Protocol
	{
		public int taskid;

		public CsDailyTaskReward(int taskid)
		{
			this.taskid = taskid;
		}
	}
}
