using com.syvanex.society;
using com.syvanex.user;

/// <summary>
/// Another player's profile or clan opened for viewing: the server's answer (to View, for a role)
/// is kept and opens its view.
/// </summary>
public static class ViewManager
{
	public static ScGetRoleInfo RoleInfo;
	public static ScThirdpartySocietyInfo ClanInfo;

	public static void Initialize()
	{
		RoleInfo = null;
		ClanInfo = null;
	}

	public static void View(int roleid)
	{
		GsServer.Instance.Send(new CsGetRoleInfo(roleid));
	}

	public static void Response(ScGetRoleInfo info)
	{
		RoleInfo = info;
		if (ViewModal.Instance != null)
		{
			ViewModal.Instance.Show();
		}
	}

	public static void Response(ScThirdpartySocietyInfo info)
	{
		ClanInfo = info;
		DialogMgr.Load("ViewClan");
	}
}
