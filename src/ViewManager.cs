using com.syvanex.society;
using com.syvanex.user;

/// <summary>
/// Another player's profile (and a clan's) opened for viewing: View asks the server for the
/// role, and its answer opens the view modal.
/// </summary>
public static class ViewManager
{
	public static ScGetRoleInfo RoleInfo;
	public static SocietyInfo ClanInfo;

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
}
