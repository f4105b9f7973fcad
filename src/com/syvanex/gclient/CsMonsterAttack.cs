/*
 * A gnet.Protocol message with monsterid, Vec3 pos and dest, a Vec4 dir from com.syvinex.math, a
 * targetids list, attackindex and skillid. All are set by its constructor, which keeps the
 * caller's targetids list rather than copying it.
 */
using System.Collections.Generic;
using com.syvinex.math;

namespace com.syvanex.gclient
{
	public class CsMonsterAttack : gnet.Protocol
	{
		public int monsterid;
		public Vec3 pos;
		public Vec4 dir;
		public List<int> targetids;
		public Vec3 dest;
		public int attackindex;
		public int skillid;

		public CsMonsterAttack(int monsterid, Vec3 pos, Vec4 dir, List<int> targetids, Vec3 dest, int attackindex, int skillid)
		{
			this.monsterid = monsterid;
			this.pos = pos;
			this.dir = dir;
			this.targetids = targetids;
			this.dest = dest;
			this.attackindex = attackindex;
			this.skillid = skillid;
		}
	}
}
