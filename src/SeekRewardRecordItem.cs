/*
 * Seek-mode variant of the battle record row. On Awake it hides the base star and mark and all
 * medal sprites. When rendering, it fills the common fields, loads the rank and head icons, and
 * shows the seek medals.
 */
using System;
using System.Collections;
using UnityEngine;
using com.syvanex.data;

public class SeekRewardRecordItem : BattleRecordListItem
{
    public UISprite medal1;
    public UISprite[] medal2;

    public override void Awake()
    {
        base.Awake();
        mark = null;
        star.gameObject.SetActive(false);
        medal1.gameObject.SetActive(false);
        for (int i = 0; i < medal2.Length; ++i)
        {
            medal2[i].gameObject.SetActive(false);
        }
    }

    protected override IEnumerator RenderTask()
    {
        RenderCommon();
        // Uses the loader carried in the row data, falling back to the current window's loader
        // when none is set.
        AssetLoader loader = data.loader ?? WindowMgr.current.loader;
        string path;
        path = CsRankMgr.instance.getRankIconPath(data.rank);
        yield return loader.Load(path);
        rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
        path = CsUserLogoMgr.instance.GetIconPath(data.head);
        yield return loader.Load(path);
        head.mainTexture = AssetLoader.getResource<Texture2D>(path);

        // One medal shows a single sprite chosen by whether its id is 0. Two medals turn on every
        // medal2 sprite. Any other count changes no medal here.
        switch (data.seekmedal.Count)
        {
            case 1:
                medal1.gameObject.SetActive(true);
                medal1.spriteName = data.seekmedal[0] == 0 ? "Icon_SeekMaster" : "Icon_HideMaster";
                break;
            case 2:
                for (int i = 0; i < medal2.Length; ++i)
                {
                    medal2[i].gameObject.SetActive(true);
                }
                break;
        }
    }
}
