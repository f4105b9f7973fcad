/*
 * Toolbar handlers that refilter depot group 2 through CurrentDepot, either the whole group or one
 * equip position (31, 32, 33 or 34).
 */
using UnityEngine;

public class ArmorControl : IToolbar {

	public void onAll()
	{
		CurrentDepot.ChangeWeaponGroup(2);
	}

	public void onArmor()
	{
		CurrentDepot.ChangeWeaponGroup(2, 32);
	}

	public void onBoot()
	{
		CurrentDepot.ChangeWeaponGroup(2, 33);
	}

	public void onEArmor()
	{
		CurrentDepot.ChangeWeaponGroup(2, 34);
	}

	public void onHemlet()
	{
		CurrentDepot.ChangeWeaponGroup(2, 31);
	}
}
