using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The barrack's list of roles.
/// </summary>
public class RoleListMgr : ListComponent<Role>
{
}

/// <summary>
/// A role's row in the barrack: its name, and the owned mark when the player holds the role.
/// </summary>
public class RoleListItem : BaseListItem<Role>
{
	public UILabel roleName;
	public GameObject owned;

	protected override IEnumerator RenderTask()
	{
		roleName.text = data.name;
		owned.SetActive(EquipManager.IsOwnedActor(data.id));
		yield break;
	}
}
