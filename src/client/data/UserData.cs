namespace client.data
{
	/// <summary>
	/// The hero's own weapon handling: the weapon in hand, the one held before (a thrown grenade
	/// switches back to it) and the launcher's pending press.
	/// </summary>
	public static class UserData
	{
		public static bool LaunchPreFired;
		public static bool PreparePreStart;
		public static int CurrentWeaponId = -1;
		public static int PreviousWeaponId = -1;

		public static void ApplyWeapon(int weaponid)
		{
			if (weaponid == CurrentWeaponId) return;
			PreviousWeaponId = CurrentWeaponId;
			CurrentWeaponId = weaponid;
		}

		public static void Reset()
		{
			LaunchPreFired = false;
			PreparePreStart = false;
			CurrentWeaponId = -1;
			PreviousWeaponId = -1;
		}
	}
}
