/*
 * Wraps BornData; toBornData returns that same instance, not a copy, and Process hands the message
 * to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScMonsterBorn : gnet.Protocol
	{
		public BornData born;

		public BornData toBornData()
		{
			return born;
		}

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
