/*
 * Shows the start screen's status text for each init step, then lists the servers. Init must run
 * first, because it stores the InitializeSystem that OnServerList and OnEnter read, and it wires
 * up the Enter button. OnServerList makes one item per server, preselects one and shows Enter.
 * Tapping an item changes the selection, found by name. Enter saves the selection to PlayerPrefs,
 * which the next OnServerList reads back, and reports the server's group and index to
 * InitializeSystem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start screen (the InitUI prefab): shows each step of InitializeSystem, then the server list.
/// A tap on a server entry selects it, Enter hands it to InitializeSystem.
/// </summary>
public class LoginUI : MonoBehaviour
{
	public UILabel status;
	public UILabel serverName;
	public GameObject serverList;
	public GameObject serverItem;
	public UIButton enter;

	private InitializeSystem initSystem;
	private readonly List<ServerData> entries = new List<ServerData>();
	private ServerData selected;

	public void Init(InitializeSystem system)
	{
		initSystem = system;
		NGUITools.SetActive(serverList, false);
		NGUITools.SetActive(enter.gameObject, false);
		// Each call adds another handler, so calling Init twice would run OnEnter twice per click.
		UIEventListener.Get(enter.gameObject).onClick += OnEnter;
	}

	public void EnterForceUpdate()
	{
		status.text = "Checking the version";
	}

	public void OnForceUpdateFailed()
	{
		status.text = "Version check failed: check the network and restart";
	}

	public void EnterResourceUpdate(Updater updater)
	{
		status.text = "Checking for resource updates";
		// The cast truncates, so progress 0.456 shows as 45%. Plain assignment replaces any
		// handlers set on the updater earlier.
		updater.downloadProgress = (index, count, progress) => status.text = "Downloading update " + (index + 1) + "/" + (count + 1) + " " + (int)(progress * 100) + "%";
		updater.extractProgress = (done, total) => status.text = "Extracting " + done + "/" + total;
	}

	public void OnResourceUpdateFailed(int updateStatus)
	{
		// Only Updater.FAILED_EXTRACT gets the extraction message; every other status reads as a
		// network failure.
		status.text = updateStatus == Updater.FAILED_EXTRACT ? "Resource extraction failed" : "Resource update failed: check the network";
	}

	public void EnterFetchServerList()
	{
		status.text = "Fetching the server list";
	}

	public void OnFetchServerListFailed()
	{
		status.text = "Could not fetch the server list";
	}

	public void OnAllServerDown(string content)
	{
		status.text = content;
	}

	public void OnServerList(ServerData[][] servers)
	{
		status.text = string.Empty;
		entries.Clear();
		// OnEnter writes this key, so the server entered last time is preferred.
		string last = PlayerPrefs.GetString("currentServer");
		NGUITools.SetActive(serverList, true);
		foreach (ServerData[] group in servers)
		{
			// Null groups are skipped; an empty group adds no items.
			if (group == null)
			{
				continue;
			}
			foreach (ServerData server in group)
			{
				// The item's name is the server name, which OnServerTapped matches against
				// entries.
				GameObject item = NGUITools.AddChild(serverList, serverItem);
				item.name = server.serverName;
				NGUITools.SetActive(item, true);
				item.GetComponentInChildren<UILabel>().text = server.serverName + (string.IsNullOrEmpty(server.info) ? string.Empty : " " + server.info);
				UIEventListener.Get(item).onClick += OnServerTapped;
				entries.Add(server);
				// The last server entered comes first, then the first of the hinted region's group.
				if (selected == null || server.serverIdentifier == last || (selected.serverIdentifier != last && selected.group != initSystem.hintServerGroup && server.group == initSystem.hintServerGroup))
				{
					// Example: the last server id is b and the hinted group is 2, with entries in
					// order a (group 0), c (group 2), b (group 1). a is taken first, c replaces
					// it, and b replaces c. After that, only an entry whose id is also b can
					// replace it.
					selected = server;
				}
			}
		}
		// Enter stays hidden when no server was listed.
		NGUITools.SetActive(enter.gameObject, selected != null);
		if (selected != null)
		{
			serverName.text = selected.serverName;
		}
	}

	private void OnServerTapped(GameObject sender)
	{
		// Matching is by name, so if two servers share a name, the first one listed is selected.
		selected = entries.Find(s => s.serverName == sender.name);
		serverName.text = selected.serverName;
	}

	private void OnEnter(GameObject sender)
	{
		// A server under maintenance shows its notice and is not entered.
		if (selected.status == 0)
		{
			status.text = selected.info;
			return;
		}
		// Saved before the handoff so that the next OnServerList preselects this server.
		PlayerPrefs.SetString("currentServer", selected.serverIdentifier);
		PlayerPrefs.SetInt("serverGroup", selected.group);
		PlayerPrefs.Save();
		NGUITools.SetActive(serverList, false);
		NGUITools.SetActive(enter.gameObject, false);
		// The index comes from Array.IndexOf over initSystem.servers for the selected server's
		// group.
		initSystem.OnServerEntrySelected(selected.group, System.Array.IndexOf(initSystem.servers[selected.group], selected));
	}

	public void EnterResourceLoad()
	{
		status.text = "Loading resources";
	}
}
