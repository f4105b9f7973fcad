/*
 * Wraps one TargetDamage; Process forwards it to ClientManager.HandleDamage.
 */
namespace com.syvanex.gclient
{
	public class ScHandleDamage : gnet.Protocol
	{
		public TargetDamage damage;

		public override void Process()
		{
			ClientManager.HandleDamage(damage);
		}
	}
}
