/*
 * Request holding page and type ints, set by the constructor.
 */
namespace com.syvanex.society
{
	public class CsSocietyMemberPage : gnet.Protocol
	{
		public int page;
		public int type;

		public CsSocietyMemberPage(int page, int type)
		{
			this.page = page;
			this.type = type;
		}
	}
}
