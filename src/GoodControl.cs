/// <summary>
/// Depot filter toolbar of the goods (ammo): onAll shows group 4.
/// </summary>
public class GoodControl : IToolbar
{
	public void onAll()
	{
		CurrentDepot.ChangeWeaponGroup(4);
	}
}
