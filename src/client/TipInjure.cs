/*
 * Picks a hit-effect code for a hit on a player part, using the Blood, Bump and Hit_Metal
 * constants, and an audio id for each code. Armor counts only when ac is above zero and the part's
 * equipment slot is filled. A role found in CsRoleMgr with metal above zero gets a metal code
 * instead. From wraps the code with a direction, while the other methods return bare codes.
 */
using client.data;
using com.syvanex.data;

namespace client
{
	public struct TipInjure
	{
		public TipInjure(float dr, int efx)
		{
			this.dir = dr;
			this.hitEFX = efx;
		}

		/// <summary>
		/// Parts 2, 3 and 5 share one armor slot and part 4 uses another; any other part leaves
		/// hitEFX at 0. Part 1 gives 1, or 3 when armored, without checking hp.
		/// </summary>
		public static TipInjure From(float dr, PlayerData data, int hitpart)
		{
			TipInjure result = new TipInjure(dr, 0);
			switch (hitpart)
			{
			case 1:
				result.hitEFX = ((!TipInjure.IsArmorDefense(data, 31)) ? 1 : 3);
				break;
			case 2:
			case 3:
			case 5:
				result.hitEFX = ((!TipInjure.IsArmorDefense(data, 32)) ? 0 : 2);
				break;
			case 4:
				result.hitEFX = ((!TipInjure.IsArmorDefense(data, 33)) ? 0 : 2);
				break;
			}
			return result;
		}

		/// <summary>
		/// Metal values 1, 2 and 3 map to 4, 5 and 6, and any other positive value maps to 4. A
		/// missing role or a metal of 0 falls through to GetHitFX.
		/// </summary>
		public static int GetHitEFX(PlayerData data, int hitpart)
		{
			Role role = CsRoleMgr.instance.GetRoleById(data.actorid);
			if (role != null && role.metal > 0)
			{
				int metal = role.metal;
				switch (metal)
				{
				case 1:
					return 4;
				case 2:
					return 5;
				case 3:
					return 6;
				default:
					return 4;
				}
			}
			else
			{
				return TipInjure.GetHitFX(data, hitpart);
			}
		}

		/// <summary>
		/// Part 1 returns 1 when hp is zero or below, otherwise 3 when armored or 0 when not.
		/// Example: hp 40 with the slot filled and ac above zero gives 3.
		/// </summary>
		public static int GetHitFX(PlayerData data, int hitpart)
		{
			switch (hitpart)
			{
			case 1:
				return (0.0 < (double)data.hp) ? ((!TipInjure.IsArmorDefense(data, 31)) ? 0 : 3) : 1;
			case 2:
			case 3:
			case 5:
				return (!TipInjure.IsArmorDefense(data, 32)) ? 0 : 2;
			case 4:
				return (!TipInjure.IsArmorDefense(data, 33)) ? 0 : 2;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Returns -1 when the role is missing or efx lies outside 0 to 3, which includes the metal
		/// codes 4 to 6. For codes 0 and 1 the id depends on whether gender is 0.
		/// </summary>
		public static int GetAudio(PlayerData data, int efx)
		{
			Role role = CsRoleMgr.instance.GetRoleById(data.actorid);
			if (role != null)
			{
				switch (efx)
				{
				case 0:
					return (role.gender != 0) ? 107 : 105;
				case 1:
					return (role.gender != 0) ? 104 : 103;
				case 2:
					return 108;
				case 3:
					return 106;
				}
			}
			return -1;
		}

		/// <summary>
		/// Both conditions must hold, so equipment worn with ac at 0 counts as no armor.
		/// </summary>
		private static bool IsArmorDefense(PlayerData data, int armorpos)
		{
			return 0 < data.ac && data.GetEquipID(armorpos) != -1;
		}

		public const int Blood_Body = 0;

		public const int Blood_Head = 1;

		public const int Bump_Body = 2;

		public const int Bump_Head = 3;

		public const int Hit_Metal = 4;

		public const int Hit_Metal_Big = 5;

		public const int Hit_Metal_Shield = 6;

		public float dir;

		public int hitEFX;
	}
}
