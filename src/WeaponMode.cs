/// <summary>
/// Firing modes (AWeapon.shootType) the controls treat specially: release_auto fires when the
/// trigger is let go.
/// </summary>
public static class WeaponMode
{
	public const int release_auto = 4;
}
