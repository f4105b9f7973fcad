/*
 * Keeps the role config list in table order as prototypes, with an id index over it, both built
 * when InitInstance creates the shared instance. The path helpers join a role's tp onto fixed
 * resource folders.
 */
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The role table: roles by id, the table's order, and the paths of their pictures.
/// </summary>
public class CsRoleMgr
{
	public static CsRoleMgr instance;

	public Dictionary<int, Role> roles = new Dictionary<int, Role>();
	public List<Role> prototypes;

	public static void InitInstance()
	{
		instance = new CsRoleMgr();
	}

	public CsRoleMgr()
	{
		prototypes = Config.getCfgData<RoleMgr>().Role;
		foreach (Role role in prototypes) {
			roles[role.id] = role;
		}
	}

	public Role GetRoleById(int id)
	{
		Role role;
		return roles.TryGetValue(id, out role) ? role : null;
	}

	public static string DeadSource(Role role)
	{
		// A tp of Soldier gives model/death/SoldierDeath.
		return "model/death/" + role.tp + "Death";
	}

	public string GetFullBodyPath(Role role)
	{
		return "UI/Images/Role/FullBody/" + role.tp;
	}

	public string GetFullBodyPath(int id)
	{
		return GetFullBodyPath(GetRoleById(id));
	}

	public string GetBigBustPath(Role role)
	{
		return "UI/Images/Role/BigBust/" + role.tp;
	}

	public string GetIconPath(Role role)
	{
		return "UI/Images/Role/Icon/" + role.tp;
	}

	public string GetGuidePath(string name)
	{
		return "UI/Images/Guide/" + name;
	}
}
