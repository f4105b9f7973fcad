using System.Collections;
using System.Globalization;
using UnityEngine;
using client;
using client.data;

/// <summary>
/// One player's line in a side's kill list: name, kills/deaths, score and head icon. A line can
/// offer a vote to kick its player.
/// </summary>
public class KillLine : MonoBehaviour
{
	const string BG_Red = "BG_ScoreList_Red";
	const string BG_Blue = "BG_ScoreList_Blue";
	const string BG_Cyan = "BG_ScoreList_Green";

	public UISprite bg;
	public UILabel playerName;
	public UILabel states;
	public UILabel score;
	public UITexture head;
	public GameObject vote;

	private PlayerData playerData;

	public void Awake()
	{
		if (vote != null)
		{
			vote.SetActive(false);
			UIEventListener.Get(vote).onClick += OnVote;
		}
	}

	public void SetDataSource(PlayerData data)
	{
		playerData = data;
	}

	public IEnumerator Render(AssetLoader loader)
	{
		PlayerData data = playerData;
		if (data == null) yield break;
		SetBG(data.side);
		playerName.text = data.name;
		states.text = string.Format("{0}/{1}", data.killnum, data.deathtimes);
		score.text = data.score.ToString(CultureInfo.InvariantCulture);

		if (head != null)
		{
			string path = CsUserLogoMgr.instance.GetIconPath(data.head);
			yield return loader.Load(path, true);
			head.mainTexture = AssetLoader.getResource<Texture2D>(path);
		}
	}

	/// <summary>An empty line: no player, only its side's background.</summary>
	public void RenderBG(int side)
	{
		playerData = null;
		playerName.text = states.text = score.text = string.Empty;
		if (vote != null) vote.SetActive(false);
		SetBG(side);
	}

	private void SetBG(int side)
	{
		if (bg == null) return;
		switch (side)
		{
			case Sides.ALLIANCE: bg.spriteName = BG_Blue; break;
			case Sides.REBEL: bg.spriteName = BG_Red; break;
			default: bg.spriteName = BG_Cyan; break;
		}
	}

	public void EnableVote()
	{
		// The hero's own line never offers a vote.
		if (vote != null && playerData != null && !DataPool.IsHero(playerData.roleid))
		{
			vote.SetActive(true);
		}
	}

	void OnVote(GameObject go)
	{
		if (playerData == null) return;
		VoteReasonDlg.Roleid = playerData.roleid;
		DialogMgr.Load("VoteReason");
	}
}
