/*
 * Queued dialog showing one player's head icon, rank icon and name from a role-to-info pair.
 * Confirm queues the Cheer dialog and then hides this one, while close only hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.friend;

public class YourCheerDialog : QueuedDialogImp<KeyValuePair<int, BasicInfo>>
{
    public UITexture rank;

    public UILabel userName;

    public UITexture head;

    public GameObject confirm;

    public GameObject close;

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(confirm).onClick += OnConfirm;
        UIEventListener.Get(close).onClick += OnClose;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(Render());
    }

    public override IEnumerator Render()
    {
        // Waits a frame before reading curData.
        yield return 0;
        BasicInfo prop = curData.Value;
        string path = CsUserLogoMgr.instance.GetIconPath(prop.iconid);
        AssetLoader loader = WindowMgr.current.loader;
        // The head icon and then the rank icon load one after another through the current window's
        // loader, and the name is set only after both.
        yield return loader.Load(path);
        Texture2D texture = AssetLoader.getResource<Texture2D>(path);
        this.head.mainTexture = texture;
        path = CsRankMgr.instance.getRankIconPath(prop.rank);
        yield return loader.Load(path);
        texture = AssetLoader.getResource<Texture2D>(path);
        rank.mainTexture = texture;
        userName.text = prop.name;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Both textures are cleared on disable, and the next render sets them again.
        rank.mainTexture = null;
        head.mainTexture = null;
    }

    void OnClose(GameObject sender)
    {
        DialogMgr.Hide(this);
    }

    void OnConfirm(GameObject sender)
    {
        DialogMgr.queueDialog("Cheer", true);
        DialogMgr.Hide(this);
    }
}
