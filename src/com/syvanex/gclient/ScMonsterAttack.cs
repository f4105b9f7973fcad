/*
 * Carries a monster id, position, an attack index and the lists targetid, hpdamage and acdamage;
 * Process hands the message to ClientManager.Response.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class ScMonsterAttack : gnet.Protocol
	{
		public int monsterid;
		public Vec3 pos;
		public List<int> targetid;
		public List<float> hpdamage;
		public List<int> acdamage;
		public int attackindex;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
