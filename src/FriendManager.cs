using System;
using System.Collections.Generic;
using com.syvanex.friend;

/// <summary>
/// The friend list and the requests waiting for an answer. The server sends the whole list after
/// login, then each addition, removal and change of a friend's state; every change raises the
/// event its screens listen to.
/// </summary>
public static class FriendManager
{
	public static event Action<FriendStatus, bool> onFriendListChanged;
	public static event Action<FriendStatus> onFriendInfoChanged;
	public static event Action<FriendStatus, bool> onRequestListChanged;

	static readonly Dictionary<int, FriendStatus> friends = new Dictionary<int, FriendStatus>();
	static readonly Dictionary<int, FriendStatus> requests = new Dictionary<int, FriendStatus>();

	public static bool HasRequest
	{
		get { return requests.Count > 0; }
	}

	public static int FriendCount
	{
		get { return friends.Count; }
	}

	public static int onlineFriendCount
	{
		get
		{
			int count = 0;
			foreach (FriendStatus status in friends.Values)
			{
				if (status.online) count++;
			}
			return count;
		}
	}

	public static List<FriendStatus> getFriends()
	{
		return new List<FriendStatus>(friends.Values);
	}

	public static bool isFriend(int roleid)
	{
		return friends.ContainsKey(roleid);
	}

	/// <summary>Asks the role to become a friend.</summary>
	public static void Request(int roleid)
	{
		GsServer.Instance.Send(new CsFriendRequest(roleid));
	}

	public static void Praise(int roleid)
	{
		GsServer.Instance.Send(new CsFriendPraise(roleid));
	}

	public static void Response(ScFriendList list)
	{
		friends.Clear();
		requests.Clear();
		foreach (FriendStatus status in list.friends) friends[status.roleid] = status;
		foreach (FriendStatus status in list.requests) requests[status.roleid] = status;
	}

	/// <summary>A friend added (the request he answered leaves the request list) or removed.</summary>
	public static void Response(ScFriendChange change)
	{
		FriendStatus status = change.status;
		FriendStatus old;
		if (change.added)
		{
			friends[status.roleid] = status;
			if (requests.TryGetValue(status.roleid, out old))
			{
				requests.Remove(status.roleid);
				if (onRequestListChanged != null) onRequestListChanged(old, false);
			}
			if (onFriendListChanged != null) onFriendListChanged(status, true);
		}
		else if (friends.TryGetValue(status.roleid, out old))
		{
			friends.Remove(status.roleid);
			if (onFriendListChanged != null) onFriendListChanged(old, false);
		}
	}

	/// <summary>A friend came online, went offline or entered a fight.</summary>
	public static void Response(ScFriendStatusSync sync)
	{
		FriendStatus status;
		if (!friends.TryGetValue(sync.status.roleid, out status)) return;
		status.property = sync.status.property;
		status.online = sync.status.online;
		status.fightType = sync.status.fightType;
		if (onFriendInfoChanged != null) onFriendInfoChanged(status);
	}

	public static void Response(ScFriendRequestChange change)
	{
		FriendStatus status = change.status;
		if (change.added)
		{
			requests[status.roleid] = status;
		}
		else
		{
			requests.Remove(status.roleid);
		}
		if (onRequestListChanged != null) onRequestListChanged(status, change.added);
	}
}
