/*
 * Request holding one cashitemid, set by its only constructor.
 */
namespace com.syvanex.shop
{
	public class CsAddCashReq : gnet.Protocol
	{
		public int cashitemid;

		public CsAddCashReq(int cashitemid)
		{
			this.cashitemid = cashitemid;
		}
	}
}
