/*
 * A gnet.Protocol subclass with no fields, so the message type itself is its whole content.
 */
namespace com.syvanex.fight
{
	public class CsGetPveReward : gnet.Protocol
	{
	}
}
