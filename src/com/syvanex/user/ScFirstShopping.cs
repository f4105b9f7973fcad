/*
 * No fields; Process calls UserManager.FirstShopping with itself.
 */
namespace com.syvanex.user
{
	public class ScFirstShopping : gnet.Protocol
	{
		public override void Process()
		{
			UserManager.FirstShopping(this);
		}
	}
}
