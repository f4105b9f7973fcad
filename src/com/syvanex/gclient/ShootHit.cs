using System;
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	/// <summary>
	/// A shot as the shooter saw it: origin, direction and the targets its ray hit.
	/// </summary>
	[Serializable]
	public class ShootHit
	{
		public Vec3 position;
		public Vec3 dir;
		public List<TargetHit> targets;

		public ShootHit()
		{
			targets = new List<TargetHit>();
		}

		public ShootHit(Vec3 position, Vec3 dir, List<TargetHit> targets)
		{
			this.position = position;
			this.dir = dir;
			this.targets = targets;
		}
	}
}
