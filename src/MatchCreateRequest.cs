/*
 * A dialog for an incoming match request. The static Show stores the request type, role id, name,
 * head and rank ids in static fields, then loads the dialog by the name "LeagueInvite". The
 * instance reads those fields when it is enabled and shown. The type chooses the message text, and
 * icons load through the loader set up in Awake. Confirm sends AcceptInvite with -1 and closing
 * sends it with -2. AcceptSucess hides and clears the dialog.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class MatchCreateRequest : CloseDialog {

    public UILabel Name;
    public UITexture Head;
    public UITexture Rank;
    public UILabel Content;

    public GameObject confirm;

    /// <summary>
    /// These are static so that values set by Show before the dialog instance exists are still
    /// there when it enables. A later Show overwrites them.
    /// </summary>
    static int Type;
    static int roleId;
    static string roleName;
    static int headId;
    static int rankId;

    public override void Awake() {
        base.Awake();
        InitLoader();
        UIEventListener.Get(confirm).onClick += OnConfirm;
    }

    public static void Show(int type, int roleid, string rolename, int head, int rank) {
        Type = type;
        roleId = roleid;
        roleName = rolename;
        headId = head;
        rankId = rank;

        DialogMgr.Load("LeagueInvite");
    }

    /// <summary>
    /// Closing runs the base close, then reports the request to MatchManager with -2.
    /// </summary>
    protected override void OnClose(GameObject go) {
        base.OnClose(go);
        MatchManager.AcceptInvite(Type, roleId, -2);
    }

    public override void OnEnable() {
        base.OnEnable();
        // Types 1, 2 and 3 each pick a text. Any other type leaves Content with its previous text.
        switch (Type) {
        case 2:
            Content.text = TextPool.Get(785);
            break;
        case 1:
            Content.text = TextPool.Get(786);
            break;
        case 3:
            Content.text = TextPool.Get(787);
            break;
        }

        // The success event is subscribed only while enabled and removed in OnDisable.
        MatchManager.AcceptSucess += OnAcceptSucess;
    }

    public override void OnDisable() {
        base.OnDisable();
        MatchManager.AcceptSucess -= OnAcceptSucess;
        Name.text = string.Empty;
        Head.mainTexture = null;
        Rank.mainTexture = null;
    }

    public void OnShowDialog() {
        Name.text = roleName;
        StartCoroutine(RenderTask());
    }

    private void OnAcceptSucess() {
        DialogMgr.HideAndClear(this);
    }

    private void OnConfirm(GameObject go) {
        MatchManager.AcceptInvite(Type, roleId, -1);
    }

    private IEnumerator RenderTask() {
        string path = CsUserLogoMgr.instance.GetIconPath(headId);
        // The loader used here is the one InitLoader prepares in Awake.
        yield return loader.Load(path);
        Head.mainTexture = AssetLoader.getResource<Texture2D>(path);

        path = CsRankMgr.instance.getRankIconPath(rankId);
        yield return loader.Load(path);
        Rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
