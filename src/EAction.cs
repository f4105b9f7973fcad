/// <summary>
/// A warrior's movement state; WeaponError plays the weapon's fault animation.
/// </summary>
public enum EAction
{
	Idle,
	Walk,
	Run,
	WeaponError = 4,
}
