/// <summary>
/// A warrior's movement state; WeaponError plays the weapon's fault animation (sent as action 4:
/// actions 2 and 3 are crouch and stand).
/// </summary>
public enum EAction
{
	Idle,
	Walk,
	Run,
	WeaponError = 4,
}
