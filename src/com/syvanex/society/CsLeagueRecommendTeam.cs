/*
 * Empty request with no fields of its own.
 */
namespace com.syvanex.society
{
	public class CsLeagueRecommendTeam : gnet.Protocol
	{
	}
}
