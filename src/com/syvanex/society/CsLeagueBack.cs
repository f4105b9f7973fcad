/*
 * Empty request; it has no fields of its own.
 */
namespace com.syvanex.society
{
	public class CsLeagueBack : gnet.Protocol
	{
	}
}
