using UnityEngine;
using com.syvanex.data;

/// <summary>
/// Dialog for choosing a match type. Hero match loads the match window and hides. Clan match asks
/// for an endless room and hides when the next room-info change arrives. Check hides and clears the
/// dialog and opens the clan window on its craft panel. The room-info handler is attached only
/// while the dialog is enabled, and mode is reset to -1 on each enable.
/// </summary>
public class MatchModeCreateDlg : Dialog
{
    public GameObject close;

    public GameObject heroObj;
    public GameObject clanObj;

    public UILabel heroLabel;
    public UILabel clanLabel;

    public GameObject check;

	private int mode = -1;

	public override void Awake()
	{
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(check).onClick += OnCheck;
        UIEventListener.Get(heroObj).onClick += OnHeroMatch;
        UIEventListener.Get(clanObj).onClick += OnClanMatch;

        heroLabel.text = TextPool.Get(725);
        clanLabel.text = TextPool.Get(726);
	}

    public override void OnEnable()
    {
        base.OnEnable();
        mode = -1;
        FightManager.onRoomInfoChanged += OnRoomCreated;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FightManager.onRoomInfoChanged -= OnRoomCreated;
    }

    private void OnClose(GameObject go)
    {
        DialogMgr.Hide(this, false);
    }

    private void OnCheck(GameObject go)
    {
        DialogMgr.HideAndClear(this);
        // The panel type must be set before the window loads so it opens on the craft panel.
        ClanWindow.panelType = ClanWindow.PanelType.Craft;
        WindowMgr.LoadWindow("NewClanWindow");
    }

    private void OnHeroMatch(GameObject go)
    {
        WindowMgr.LoadWindow("MatchWindow");
        DialogMgr.Hide(this, false);
    }

    private void OnClanMatch(GameObject go)
    {
        // The dialog stays open here; OnRoomCreated closes it once FightManager raises
        // onRoomInfoChanged.
        FightManager.CreateEndlessRoom();
    }

    /// <summary>
    /// 房间建立
    /// </summary>
    private void OnRoomCreated()
    {
        DialogMgr.Hide(this, false);
    }
}
