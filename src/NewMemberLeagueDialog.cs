using System.Collections;
using System.Collections.Generic;
using com.syvanex.user;
using UnityEngine;

/// <summary>
/// A player asks to join the team ("NewMemberLeague"): accept or refuse, one request at a time.
/// </summary>
public class NewMemberLeagueDialog : QueuedDialogImp<KeyValuePair<int, Property>>
{
	public UILabel playerName;

	public override void OnEnable()
	{
		base.OnEnable();
		StartCoroutine(Render());
	}

	public override IEnumerator Render()
	{
		// A frame passes first: MatchManager gives the request right after the dialog opened.
		yield return 0;
		playerName.text = curData.Value.name;
	}

	void onAccept(GameObject sender)
	{
		MatchManager.AcceptJoin(curData.Key, 0);
		DialogMgr.Hide(this);
	}

	void onRefuse(GameObject sender)
	{
		MatchManager.AcceptJoin(curData.Key, -1);
		DialogMgr.Hide(this);
	}
}
