/*
 * Serializable weapon row keyed by id. It holds firing, distribution, recoil, reload, shell,
 * damage and Bar figures in flat fields. GunMgr holds every row in one list. Most figures are
 * floats, reloadSpeed and fx are lists, and most Bar fields pair a value with an Addend.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Gun
	{
		public int id;
		public int actType;
		public int shootType;
		public float shootSpeed;
		public int firePerShoot;
		public float shootInterval;
		public int bulletPerShoot;
		public int shellJump;
		public float speedDown;
		public float drawSpeed;
		/// <summary>
		/// Distribution fields come in three groups, min, per-bullet plus and max, each holding one
		/// field per stance name, so a stance added to one group has no value in the other two
		/// until added there as well.
		/// </summary>
		public float minDistributionStand;
		public float minDistributionCrouch;
		public float minDistributionRun;
		public float minDistributionWalk;
		public float minDistributionCrouchWalk;
		public float minDistributionCrouchJump;
		public float distributionPlusPerBulletStand;
		public float distributionPlusPerBulletCrouch;
		public float distributionPlusPerBulletRun;
		public float distributionPlusPerBulletWalk;
		public float distributionPlusPerBulletCrouchWalk;
		public float distributionPlusPerBulletJump;
		public float maxDistributionStand;
		public float maxDistributionCrouch;
		public float maxDistributionRun;
		public float maxDistributionWalk;
		public float maxDistributionCrouchWalk;
		public float maxDistributionCrouchJump;
		public float distributionRecovery;
		public int grapeshotdistribution;
		public float crosshairJumpL;
		public float crosshairJumpH;
		public float cameraJumpX;
		public float cameraJumpY;
		public float cameraRecovery;
		public float hitRange;
		public int clip;
		public int ammo;
		public int vipAmmo;
		public int sightID;
		public float recoil;
		public float maxRecoil;
		public float recoilRecover;
		/// <summary>
		/// reloadSpeed holds several floats for one gun, unlike the single-value fields around it.
		/// </summary>
		public IList<float> reloadSpeed;
		public int reloadType;
		public float retract;
		public float retractMax;
		public float retractSpeed;
		public float retractRecover;
		public float retractKeep;
		public float shellDelay;
		public float shellPosY;
		public float shellPosZ;
		public IList<int> fx;
		public int suffix;
		public int mf_fp;
		public int mf_tp;
		public float basicDamage;
		public float minDamage;
		public float effectiveRange;
		public float maximumRange;
		public int penetration;
		public float bioHit;
		public float bioHitSpeed;
		/// <summary>
		/// damageBarAddend is an int while every other Addend field in this row is a float.
		/// </summary>
		public float damageBar;
		public int damageBarAddend;
		public float shootSpeedBar;
		public float shootSpeedBarAddend;
		public float DistributionBar;
		public float DistributionBarAddend;
		public float cameraJumpBar;
		public float cameraJumpBarAddend;
		public float runBar;
		public float runBarAddend;
		public float rangeBar;
		public float rangeBarAddend;
		public float penetrationBar;
		public float penetrationBarAddend;
		public int bioBar;
		public string spSkill;
		/// <summary>
		/// The two hero fields stand apart from the Bar and Addend pairs above and have no Addend
		/// of their own.
		/// </summary>
		public float heroBasicDamageBar;
		public float heroDamageAddendBar;
	}

	[Serializable]
	public class GunMgr
	{
		public List<Gun> Gun;
	}
}
