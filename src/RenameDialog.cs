/*
 * Rename dialog that prefills placeholder text and offers a random name through the dice button.
 * It validates the entry, then sends either a paid rename or a present-based rename that carries
 * PresentId. It doesn't close on confirm; it closes when UserManager raises UserNameChanged, which
 * it listens to only while enabled.
 */
using UnityEngine;
using System;
using com.syvanex.data;

public class RenameDialog : Dialog {
	private const int MaxLength = 8;

    public enum Type
    {
        BUY,
        PRESENT
    }

	public GameObject confirm;
	public GameObject close;
	public GameObject dice;
    public UIInput input;

    public Type RenameType{ get; set; }
    public int PresentId{ get; set; }

	public override void Awake()
	{
		UIEventListener.Get (confirm).onClick += OnConfirm;
		UIEventListener.Get (close).onClick += OnClose;
		UIEventListener.Get (dice).onClick += OnDice;
	}

    public override void OnEnable()
    {
        base.OnEnable();
        input.text = TextPool.Get(394);
        // A new delegate built from the same method compares equal, so the matching -= in
        // OnDisable removes this subscription.
        UserManager.UserNameChanged += new System.Action(OnNameChanged);

        // On that one platform, the delegate is cast to AndroidDelegate and told the main UI was
        // left; OnDisable tells it the main UI started again.
        if (ThirdPartyDelegate.Instance.PlatForm.Equals("$huwe"))
            ((AndroidDelegate)ThirdPartyDelegate.Instance).OnLeaveMainUI();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        UserManager.UserNameChanged -= new System.Action(OnNameChanged);

        if (ThirdPartyDelegate.Instance.PlatForm.Equals("$huwe"))
            ((AndroidDelegate)ThirdPartyDelegate.Instance).OnStartMainUI();
    }

    public void OnNameChanged()
    {
        DialogMgr.Hide(this);
    }

	void OnConfirm(GameObject go)
	{
        string name = input.text;
        // The placeholder from text 394 counts as no name, so an untouched field is rejected the
        // same way as an empty one.
        if (string.IsNullOrEmpty(name) || name.Equals(TextPool.Get(394)))
        {
            Callboard.Show(395);
            return;
        }

        // Length counts UTF-16 chars: an eight-character name passes and a nine-character name
        // shows message 432.
        if (name.Length > MaxLength)
        {
            Callboard.Show(432);
            return;
        }

        switch (RenameType)
        {
            case Type.BUY:
                GsServer.Instance.Send(new com.syvanex.user.CsChangeName(name));
                break;

            case Type.PRESENT:
                GsServer.Instance.Send(new com.syvanex.user.CsChangeNameByPresent(name, PresentId));
                break;
        }		
	}

	void OnClose(GameObject go)
	{
		DialogMgr.Hide (this);
	}

	void OnDice(GameObject go)
	{
		input.text = GameData.instance.GetRadName ();	
	}
}
