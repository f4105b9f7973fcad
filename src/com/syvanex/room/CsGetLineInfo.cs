/*
 * Message type with no fields of its own.
 */
namespace com.syvanex.room
{
	public class CsGetLineInfo : gnet.Protocol
	{
	}
}
