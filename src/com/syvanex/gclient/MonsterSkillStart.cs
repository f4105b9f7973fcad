/*
 * Carries a monster id, position, direction, attack aim and skill id, all set by the constructor;
 * Process hands the whole message to ClientManager.Response.
 */
using com.syvinex.math;

namespace com.syvanex.gclient
{
	public class MonsterSkillStart : gnet.Protocol
	{
		public int monsterid;
		public Vec3 pos;
		public Vec4 dir;
		public int attackaim;
		public int skillid;

		public MonsterSkillStart(int monsterid, Vec3 pos, Vec4 dir, int attackaim, int skillid)
		{
			this.monsterid = monsterid;
			this.pos = pos;
			this.dir = dir;
			this.attackaim = attackaim;
			this.skillid = skillid;
		}

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
