/*
 * Renders one reward detail row: the prop name, a status mark shown only for a positive status,
 * then the prop texture loaded through the current dialog's loader.
 */
using System.Collections;
using UnityEngine;

public class SeekRewardDetailItem : BaseListItem<SeekRewardDetailData>
{
    public UILabel Name;
    public UITexture Texture;
    public UISprite Status;

    protected override IEnumerator RenderTask()
    {
        yield return 0;
        Name.text = data.prop.name;
        Status.gameObject.SetActive(data.status > 0);

        AssetLoader loader = DialogMgr.currentDialog.loader;
        string path = GameData.instance.GetSeekPropPath(data.prop);
        yield return loader.Load(path);
        Texture.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
