/*
 * Carries a shooter id and one ShootDamage; Process forwards both to ClientManager.Shoot.
 */
namespace com.syvanex.gclient
{
	public class ScShoot : gnet.Protocol
	{
		public int shooterid;
		public ShootDamage shoot;

		public override void Process()
		{
			ClientManager.Shoot(shooterid, shoot);
		}
	}
}
