/*
 * Wraps one SubjoinInfo; Process hands the message to DepotManager.Response.
 */
namespace com.syvanex.item
{
	public class ScSubjoinChange : gnet.Protocol
	{
		public SubjoinInfo info;

		public override void Process()
		{
			DepotManager.Response(this);
		}
	}
}
