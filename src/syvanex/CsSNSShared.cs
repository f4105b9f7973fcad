/*
 * A protocol message with no fields and no Process override of its own.
 */
namespace syvanex
{
	public class CsSNSShared : gnet.Protocol
	{
	}
}
