/*
 * Message type with no fields of its own.
 */
namespace com.syvanex.mail
{
	public class CsGetMailList : gnet.Protocol
	{
	}
}
