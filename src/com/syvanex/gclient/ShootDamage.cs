using System;
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	/// <summary>
	/// A shot as the server resolved it: origin, direction and the damage to each target.
	/// </summary>
	[Serializable]
	public class ShootDamage
	{
		public Vec3 position;
		public Vec3 dir;
		public List<TargetDamage> targets;

		public ShootDamage()
		{
			targets = new List<TargetDamage>();
		}

		public ShootDamage(Vec3 position, Vec3 dir, List<TargetDamage> targets)
		{
			this.position = position;
			this.dir = dir;
			this.targets = targets;
		}
	}
}
