/*
 * Viplevel and accumulate ints; Process forwards to RechargeData.Response.
 */
namespace com.syvanex.shop
{
	public class ScVipInfo : gnet.Protocol
	{
		public int viplevel;
		public int accumulate;

		public override void Process()
		{
			RechargeData.Response(this);
		}
	}
}
