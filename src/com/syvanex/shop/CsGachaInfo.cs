/*
 * Empty request that carries no fields beyond its gnet.Protocol type.
 */
namespace com.syvanex.shop
{
	public class CsGachaInfo : gnet.Protocol
	{
	}
}
