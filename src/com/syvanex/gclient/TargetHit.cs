using System;

namespace com.syvanex.gclient
{
	/// <summary>
	/// One target a shot hit on the shooter's side: distance along the shot (sd), body part, the
	/// hit point relative to the target and the target's position.
	/// </summary>
	[Serializable]
	public class TargetHit
	{
		public int targetid;
		public float sd;
		public int hitpart;
		public Vec3 hitpos;
		public Vec3 targetpos;

		public TargetHit()
		{
		}

		public TargetHit(int targetid, float sd, int hitpart, Vec3 hitpos, Vec3 targetpos)
		{
			this.targetid = targetid;
			this.sd = sd;
			this.hitpart = hitpart;
			this.hitpos = hitpos;
			this.targetpos = targetpos;
		}
	}
}
