using System.Collections;
using UnityEngine;

/// <summary>
/// The "LevelUp" dialog: the rank the role has reached, with its icon.
/// </summary>
public class LevelUpDialog : BaseRewardDialog<int>
{
	public UILabel rank;
	public UITexture icon;

	public override void Awake()
	{
		base.Awake();
		InitLoader();
	}

	protected override IEnumerator PrepareResources()
	{
		yield return loader.Load(CsRankMgr.instance.getRankIconPath(curData), true);
	}

	protected override void Draw()
	{
		rank.text = curData.ToString();
		icon.mainTexture = AssetLoader.getResource<Texture2D>(CsRankMgr.instance.getRankIconPath(curData));
	}
}
