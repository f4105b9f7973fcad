using System;
using System.Collections.Generic;
using com.syvanex.chat;
using com.syvanex.society;

/// <summary>
/// The player's clan: its info (null outside a clan), the members online, a page of the member
/// list and whether join requests wait. Replies and syncs from the server update it and raise
/// the matching event.
/// </summary>
public static class SocietyManager
{
	public static event Action onRequestChanged;
	public static event Action MemberPageChanged;

	public static ScThirdpartySocietyInfo SocietyInfo;
	public static bool HasRequest;
	public static readonly Dictionary<int, OnlineChatRoleInfo> OnlineRoles = new Dictionary<int, OnlineChatRoleInfo>();
	public static readonly List<SocietyRoleInfo> MemberPage = new List<SocietyRoleInfo>();
	public static int MemberPageIndex = -1;
	public static int MemberPageTotal;

	public static void Initialize()
	{
		SocietyInfo = null;
		HasRequest = false;
		OnlineRoles.Clear();
		MemberPage.Clear();
		MemberPageIndex = -1;
		MemberPageTotal = 0;
	}

	public static bool HasJoin()
	{
		return SocietyInfo != null;
	}

	public static void Join(int societyid)
	{
		GsServer.Instance.Send(new CsSocietyJoin(societyid));
	}

	/// <summary>Asks for one page of the members, sorted as the type says.</summary>
	public static void RequestPageMember(int page, int type)
	{
		GsServer.Instance.Send(new CsSocietyMemberPage(page, type));
	}

	public static void Response(ScSocietyInfo info)
	{
		SocietyInfo = info.hasjoin != 0 ? info.info : null;
		OnlineRoles.Clear();
		foreach (OnlineChatRoleInfo role in info.onlineroles)
		{
			OnlineRoles[role.roleid] = role;
		}
	}

	public static void Response(ScSocietyMemberPage page)
	{
		MemberPageIndex = page.page;
		MemberPageTotal = page.total;
		MemberPage.Clear();
		MemberPage.AddRange(page.members);
		if (MemberPageChanged != null) MemberPageChanged();
	}

	public static void Response(ScSocietyRequestSync sync)
	{
		HasRequest = sync.count > 0;
		if (onRequestChanged != null) onRequestChanged();
	}
}
