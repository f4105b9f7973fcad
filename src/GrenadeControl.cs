/// <summary>
/// Depot filter toolbar of the grenades: onAll shows group 3.
/// </summary>
public class GrenadeControl : IToolbar
{
	public void onAll()
	{
		CurrentDepot.ChangeWeaponGroup(3);
	}
}
