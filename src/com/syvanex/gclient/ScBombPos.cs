/*
 * Carries a Vec3 bomb position; Process converts it with toVector3 for ClientManager.BombPos.
 */
namespace com.syvanex.gclient
{
	public class ScBombPos : gnet.Protocol
	{
		public Vec3 bombPos;

		public override void Process()
		{
			ClientManager.BombPos(bombPos.toVector3());
		}
	}
}
