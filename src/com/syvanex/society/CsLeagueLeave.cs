/*
 * Request holding one code int, set by its only constructor.
 */
namespace com.syvanex.society
{
	public class CsLeagueLeave : gnet.Protocol
	{
		public int code;

		public CsLeagueLeave(int code)
		{
			this.code = code;
		}
	}
}
