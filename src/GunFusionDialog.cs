/*
 * Modal that shows fused items one at a time from a queue. Append adds ids, enabling renders the
 * first one, and each close drops it and either renders the next or hides the modal once the queue
 * is empty. OnDisable clears the queue and every displayed field.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 融合
/// </summary>
public class GunFusionDialog : BaseModal
{
    public GameObject close;
    public UITexture texture;
    public UISprite levelTag;
    public EquipLevel stars;
    public UILabel gunName;

    string itemPath;
    Item item;
    Transform trans;
    /// <summary>
    /// Queued item ids; the first one is the item currently shown.
    /// </summary>
    private readonly LinkedList<int> itemIds = new LinkedList<int>();

    public override void Awake()
    {
        base.Awake();
        trans = transform;
        UIEventListener.Get(close).onClick += OnClose;
    }

    void OnClose(GameObject go)
    {
        itemIds.RemoveFirst();
        if (itemIds.Count > 0)
        {
            StartCoroutine(Render());
            return;
        }
        ModalMgr.Hide(this);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(Render());
    }

    public override void OnDisable()
    {
        base.OnDisable();
        itemIds.Clear();
        texture.mainTexture = null;
        gunName.text = string.Empty;
        Judger.SetLevelTag(levelTag, null);
        stars.SetLevel(null);
    }

    public void Append(int itemid)
    {
        itemIds.AddLast(itemid);
    }

    IEnumerator Render()
    {
        // The dialog stays at scale zero until Draw tweens it to full size over 0.25 seconds, so
        // an item that can't be resolved leaves it invisible.
        trans.localScale = Vector3.zero;
        yield return 0;
        yield return StartCoroutine(PrepareResources());
        if (item == null) yield break;
        Draw();
    }

    IEnumerator PrepareResources()
    {
        // Leaving early here leaves the item null, so Render skips Draw.
        item = null;
        if (loader == null) yield break;

        // Only the head of the queue is loaded; later ids wait for OnClose.
        item = GameData.instance.getItem(itemIds.First.Value);
        if (item == null) yield break;

        itemPath = GameData.instance.GetIconPath(item);
        yield return loader.Load(itemPath);
    }

    void Draw()
    {
        stars.SetLevel(item);
        gunName.text = item.name;
        Judger.SetLevelTag(levelTag, item.levelTag);
        texture.mainTexture = AssetLoader.getResource<Texture2D>(itemPath);
        TweenScale.Begin(gameObject, 0.25F, Vector3.one).method = UITweener.Method.EaseOut;
    }
}
