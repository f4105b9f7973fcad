using com.syvanex.data;

/// <summary>
/// The barrack's list of roles.
/// </summary>
public class RoleListMgr : ListComponent<Role>
{
}
