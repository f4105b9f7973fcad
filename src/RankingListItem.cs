/*
 * Renders one Ranking row synchronously: name, score, and either a medal icon for the top three or
 * a plain number otherwise. The player's own row is drawn in the Mine colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RankingListItem : BaseListItem<Ranking>
{
	private static readonly Color Mine = new Color (1f, 200f / 255f, 0f, 1f);
	public UILabel score;
	public UILabel playerName;

	public UILabel ranking;
	public UISprite rankIcon;

	public override void ForceRender ()
	{
		score.text = data.score;
		playerName.text = data.name;
		ShowRankRankInfo (data.rank);

		Color color = data.isMe ? Mine : Color.white;
		ranking.color = color;
		playerName.color = color;
		score.color = color;
	}

	protected sealed override IEnumerator RenderTask ()
	{
		yield break;
	}

	private void ShowRankRankInfo (int rank)
	{
		// A row with no name hides both rank displays, leaving only the score and name labels.
		if (string.IsNullOrEmpty (data.name)) {
			rankIcon.gameObject.SetActive (false);
			ranking.gameObject.SetActive (false);
			return;
		}
		if (rank <= 3) {
			rankIcon.gameObject.SetActive (true);
			ranking.gameObject.SetActive (false);
			switch (rank) {
			case 1:
				rankIcon.spriteName = "Icon_Champion";
				break;
			case 2:
				rankIcon.spriteName = "Icon_Second_Place";
				break;
			case 3:
				rankIcon.spriteName = "Icon_Third_Place";
				break;
			}
		} else {
			rankIcon.gameObject.SetActive (false);
			ranking.gameObject.SetActive (true);
			ranking.text = rank.ToString ();
		}
	}

	/// <summary>
	/// Drawing happens immediately, so null is returned and there is nothing for the caller to wait
	/// on.
	/// </summary>
	public override Coroutine Render (MonoBehaviour coMgr)
	{
		ForceRender ();
		return null;
	}
}
