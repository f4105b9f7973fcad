using System;

namespace com.syvanex.gclient
{
	/// <summary>
	/// What one hit did to its target: hp and armour lost, on which part and where.
	/// </summary>
	[Serializable]
	public class TargetDamage
	{
		public int targetid;
		public float hpdamage;
		public int acdamage;
		public float sapihpdamage;
		public int hitpart;
		public float sd;
		public Vec3 hitpos;
		public Vec3 targetpos;

		public TargetDamage()
		{
		}

		public TargetDamage(int targetid, float hpdamage, int acdamage, float sapihpdamage, int hitpart, float sd, Vec3 hitpos, Vec3 targetpos)
		{
			this.targetid = targetid;
			this.hpdamage = hpdamage;
			this.acdamage = acdamage;
			this.sapihpdamage = sapihpdamage;
			this.hitpart = hitpart;
			this.sd = sd;
			this.hitpos = hitpos;
			this.targetpos = targetpos;
		}
	}
}
