/*
 * Carries an energy value; Process forwards it to ClientManager.MyEnergy.
 */
namespace com.syvanex.gclient
{
	public class ScMyEnergy : gnet.Protocol
	{
		public int energy;

		public override void Process()
		{
			ClientManager.MyEnergy(energy);
		}
	}
}
