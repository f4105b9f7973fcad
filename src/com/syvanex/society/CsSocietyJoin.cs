/*
 * Request holding one society id, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsSocietyJoin : gnet.Protocol
	{
		public int societyid;

		public CsSocietyJoin(int societyid)
		{
			this.societyid = societyid;
		}
	}
}
