/// <summary>
/// Depot filter toolbar of the weapons: onAll shows group 1.
/// </summary>
public class WeaponControl : IToolbar
{
	public void onAll()
	{
		CurrentDepot.ChangeWeaponGroup(1);
	}
}
