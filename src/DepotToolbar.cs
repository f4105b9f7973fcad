/// <summary>
/// 仓库弹出工具条
/// </summary>
public class DepotToolbar : TabToolbar
{
	public void onWeapon ()
	{
		// Each tab sets the picker's equip group before refiltering, keeping both at the same
		// group number, 1 to 4.
		CurrentPicker.instance.equipGroup = 1;
		CurrentDepot.ChangeWeaponGroup (1);
	}

	public void onArmor ()
	{
		CurrentPicker.instance.equipGroup = 2;
		CurrentDepot.ChangeWeaponGroup (2);
	}

	public void onGrenade ()
	{
		CurrentPicker.instance.equipGroup = 3;
		CurrentDepot.ChangeWeaponGroup (3);
	}

	public void onAmmo ()
	{
		CurrentPicker.instance.equipGroup = 4;
		CurrentDepot.ChangeWeaponGroup (4);
	}

	public void TryLockAction(bool isLocked) {
		// Locking disables every toolbar button, and unlocking enables them all again.
		var v = !isLocked;
		foreach (var pair in ToolbarButtons) {
			pair.Value.isEnabled = v;
		}
	}
}
