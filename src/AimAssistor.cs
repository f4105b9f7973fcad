/*
 * Looks up gun and ammo records by id in GameData and adds each ammo bonus to the matching gun
 * stat. A gun or ammo that isn't found adds zero instead of throwing, so an unknown ammo id
 * returns the gun's value alone. getAimedPart separately sorts a raycast hit into one of four
 * height bands.
 */
using com.syvanex.data;
using UnityEngine;

public static class AimAssistor
{
	public static float getGunMaxRange(int id)
	{
		Gun gun = GameData.instance.GetGun(id);
		return (gun == null) ? 0f : gun.maximumRange;
	}

	public static float getGunEffectiveRange(int id)
	{
		Gun gun = GameData.instance.GetGun(id);
		return (gun == null) ? 0f : gun.effectiveRange;
	}

	public static int getGunPenetration(int id)
	{
		Gun gun = GameData.instance.GetGun(id);
		return (gun == null) ? 0 : gun.penetration;
	}

	public static float getAmmoMaxRange(int id)
	{
		Ammo ammo = GameData.instance.GetAmmo(id);
		return (ammo == null) ? 0f : ammo.maxRangePlus;
	}

	public static float getAmmoEffectiveRange(int id)
	{
		Ammo ammo = GameData.instance.GetAmmo(id);
		return (ammo == null) ? 0f : ammo.effectiveRangePlus;
	}

	public static int getAmmoPenetration(int id)
	{
		Ammo ammo = GameData.instance.GetAmmo(id);
		return (ammo == null) ? 0 : ammo.penetrationPlus;
	}

	/// <summary>
	/// Builds the total from the two single-record getters, so each call looks up GameData twice.
	/// </summary>
	public static float getMaxRange(int gunid, int ammoid)
	{
		return AimAssistor.getGunMaxRange(gunid) + AimAssistor.getAmmoMaxRange(ammoid);
	}

	public static float getEffectiveRange(int gunid, int ammoid)
	{
		return AimAssistor.getGunEffectiveRange(gunid) + AimAssistor.getAmmoEffectiveRange(ammoid);
	}

	public static int getPenetration(int gunid, int ammoid)
	{
		return AimAssistor.getGunPenetration(gunid) + AimAssistor.getAmmoPenetration(ammoid);
	}

	/// <summary>
	/// Looks up the records directly rather than through the getters, with the same result: the gun
	/// value plus the ammo bonus, and zero for a missing record.
	/// </summary>
	public static float getBasicDamage(int gunid, int ammoid)
	{
		float damage = 0f;
		Gun gun = GameData.instance.GetGun(gunid);
		if (gun != null)
		{
			damage += gun.basicDamage;
		}
		Ammo ammo = GameData.instance.GetAmmo(ammoid);
		if (ammo != null)
		{
			damage += ammo.basicDamagePlus;
		}
		return damage;
	}

	public static float getMinDamage(int gunid, int ammoid)
	{
		float damage = 0f;
		Gun gun = GameData.instance.GetGun(gunid);
		if (gun != null)
		{
			damage += gun.minDamage;
		}
		Ammo ammo = GameData.instance.GetAmmo(ammoid);
		if (ammo != null)
		{
			damage += ammo.minDamagePlus;
		}
		return damage;
	}

	/// <summary>
	/// Measures down from the top of the hit collider's world bounds. Within 0.16 returns 1, within
	/// 0.43 returns 2 and within H_Belly returns 3. Any other point, including one above the top,
	/// returns 4. Example: with the top at 1.8, a hit at 1.5 lies between 1.37 and 1.64, so the
	/// result is 2; a hit at 1.0 is below 1.1, so the result is 4.
	/// </summary>
	public static int getAimedPart(RaycastHit hit)
	{
		float y = hit.collider.bounds.max.y;
		float y2 = hit.point.y;
		if (y2 <= y && y2 >= y - 0.16f)
		{
			return 1;
		}
		if (y2 < y - 0.16f && y2 >= y - 0.43f)
		{
			return 2;
		}
		if (y2 < y - 0.43f && y2 >= y - H_Belly)
		{
			return 3;
		}
		return 4;
	}

	public const float H_Head = 0.16f;

	public const float H_Chest = 0.43f;

	public const float H_Belly = 0.70000005f;
}
