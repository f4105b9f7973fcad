/*
 * Empty request with no fields of its own.
 */
namespace com.syvanex.user
{
	public class CsGetOnlineReward : gnet.Protocol
	{
	}
}
