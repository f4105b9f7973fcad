/*
 * Carries the current point value; Process hands the message to ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScHideCampPoint : gnet.Protocol
	{
		public int curpoint;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
