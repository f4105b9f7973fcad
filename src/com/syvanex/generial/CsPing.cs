/*
 * Message type with no fields of its own.
 */
namespace com.syvanex.generial
{
	public class CsPing : gnet.Protocol
	{
	}
}
