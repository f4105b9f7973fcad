using System;
using UnityEngine;

/// <summary>
/// A modal asking for one line of text. Each Set... says what a confirmed text does: the room's
/// title or password, a report against a player (named in the hint), the password of a locked
/// room to watch; SetInput fills the title and the hint and leaves the text to Confirm alone.
/// Confirm is told the text afterwards.
/// </summary>
public class InputModal : BaseModal
{
	/// <summary>Reason of a report sent by a player (3 is the client's own cheat check).</summary>
	private const int ReportReason = 1;

	public UILabel title;
	public UILabel hint;
	public UIInput input;
	public GameObject confirm;
	public GameObject cancel;

	public Action<string> Confirm;
	private Action<string> apply;

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(confirm).onClick += OnConfirm;
		UIEventListener.Get(cancel).onClick += OnCancel;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		input.text = string.Empty;
		Confirm = null;
		apply = null;
	}

	public void SetInput(string titleText, string hintText)
	{
		title.text = titleText;
		hint.text = hintText;
	}

	public void SetTitle()
	{
		apply = text =>
		{
			CurrentRoom.instance.roomInfo.title = text;
			FightManager.ChangeRoom();
		};
	}

	public void SetKey()
	{
		apply = text =>
		{
			CurrentRoom.instance.roomInfo.password = text;
			FightManager.ChangeRoom();
		};
	}

	public void SetCriminal(int roleid, string playerName)
	{
		hint.text = playerName;
		apply = text => ClientManager.Report(ReportReason, roleid, text);
	}

	public void SetWatchRoom(int roomid)
	{
		apply = text => GsServer.Instance.Send(new com.syvanex.fight.CsWatchRoom(roomid, text));
	}

	void OnConfirm(GameObject go)
	{
		string text = input.text;
		Action<string> done = apply;
		Action<string> told = Confirm;
		ModalMgr.Hide(this);
		if (done != null)
			done(text);
		if (told != null)
			told(text);
	}

	void OnCancel(GameObject go)
	{
		ModalMgr.Hide(this);
	}
}
