/*
 * Empty request with no fields of its own.
 */
namespace com.syvanex.society
{
	public class CsLeagueSign : gnet.Protocol
	{
	}
}
