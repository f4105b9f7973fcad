using System.Collections.Generic;
using com.syvanex.chat;

/// <summary>
/// Chat kept on this client: the room's talk and the black list. Messages from a blacked role are
/// dropped; the black list is saved per server and role (UserManager loads it after login).
/// </summary>
public static class TalkManager
{
	public static readonly ChatInfo roomChat = new ChatInfo();
	static readonly HashSet<int> blacks = new HashSet<int>();

	public static void Initialize()
	{
		roomChat.messageHistory.Clear();
		blacks.Clear();
	}

	public static void ClearRoomMsgs()
	{
		roomChat.messageHistory.Clear();
	}

	public static bool IsBlack(int roleid)
	{
		return blacks.Contains(roleid);
	}

	/// <summary>Blacks a role; with save the list is written to the device.</summary>
	public static void Black(int roleid, bool save)
	{
		if (!blacks.Add(roleid) || !save) return;
		LocalDB.instance.Save<string, List<int>>("black-" + GsServer.Instance.serverId + "-" + UserManager.GetUserId(), new List<int>(blacks));
	}

	/// <summary>Keeps a room message; false when its sender is blacked.</summary>
	public static bool AddRoomMsg(ChatMessageInTeam msg)
	{
		if (IsBlack(msg.roleid)) return false;
		roomChat.messageHistory.AddLast(new NativeMessage { roleid_from = msg.roleid, content = msg.content });
		return true;
	}
}
