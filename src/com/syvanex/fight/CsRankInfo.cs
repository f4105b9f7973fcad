/*
 * A gnet.Protocol subclass with no fields, so the message type alone carries its meaning.
 */
namespace com.syvanex.fight
{
	public class CsRankInfo : gnet.Protocol
	{
	}
}
