/*
 * Lays out scoreboard rows across left and right item arrays. Render chooses by game mode.
 * Single-player, biochem and hide modes fill every row from the full player list. PvE fills them
 * with alliance players sorted by score. Team modes put the alliance on the left and rebels on the
 * right. EnableVote rejects observers, matches and biochem, then turns on voting for every row or
 * only the local player's side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using client;
using client.data;

public class ScorePersonMgr : MonoBehaviour {
	
	public ScorePersonItem[] leftItem;
	public ScorePersonItem[] rightItem;

	/// <summary>
	/// Left items followed by right items, built in Awake; rightItem may be null.
	/// </summary>
	readonly List<ScorePersonItem> allItem = new List<ScorePersonItem>();

    public void Awake() {
        allItem.Clear();
        allItem.AddRange(leftItem);
        if (rightItem != null) {
            allItem.AddRange(rightItem);
        }
    }

    public void OnDisable() {
        foreach (ScorePersonItem item in allItem) {
            item.gameObject.SetActive(false);
        }
    }

    public void Render(AssetLoader loader) {
		int mode = DataPool.GameMode;
        if (Judger.IsAlone(mode) || Judger.IsBiochemistry(mode) || Judger.IsHide(mode)) {
            Render(loader, allItem, DataPool.AllPlayers);
        }
        else if (Judger.IsPvE(mode)) {
			List<client.data.PlayerData> allianceData = DataPool.GetPlayerDatas(Sides.ALLIANCE);
			// Compare returns data2 minus data1, so higher scores come first. For scores 30 and 50
			// it returns 20, placing 50 ahead.
			allianceData.Sort(Compare);
            // PvE rows without a player get the rebel background.
            Render(loader, allItem, allianceData, Sides.REBEL, 0);
        }
        else {
            List<client.data.PlayerData>allianceData = DataPool.GetPlayerDatas(Sides.ALLIANCE);
            List<client.data.PlayerData>rebelData = DataPool.GetPlayerDatas(Sides.REBEL);
            Render(loader, leftItem, allianceData, Sides.ALLIANCE, 2);
            Render(loader, rightItem, rebelData, Sides.REBEL, 2);
        }
    }

	static int Compare(client.data.PlayerData data1, client.data.PlayerData data2) {
		return data2.score - data1.score;
	}

	/// <summary>
	/// Rows are filled with players first, then shown empty up to Count - fixnum, and any rows left
	/// are fixed as dead. With 6 items, 3 players and fixnum 2: rows 0–2 hold players, row 3 is
	/// empty and rows 4–5 are fixed. With 5 players, only row 5 is fixed.
	/// </summary>
	void Render(AssetLoader loader, IList<ScorePersonItem> items, List<client.data.PlayerData> players, int side = Sides.UNKNOWN, int fixnum = 0) {
		int i = 0;
		for (; i < items.Count && i < players.Count; i++) {
            NGUITools.SetActive(items[i].gameObject, true);
			StartCoroutine(items[i].Render(loader, players[i], side));
		}

		for (; i < items.Count - fixnum; i++) {
			NGUITools.SetActive(items[i].gameObject, true);
			StartCoroutine(items[i].Render(loader, side));
		}

		for (; i < items.Count; i++) {
			NGUITools.SetActive(items[i].gameObject, true);
			items[i].Fix();
		}
	}

	public void EnableVote() {
		// Observers, matches and biochem mode get notice 39 instead of voting.
		if (CurrentRoom.instance.isObserver || DataPool.IsMatch) {
			Callboard.Show(39);
			return;
		}

		if(Judger.IsBiochemistry(DataPool.GameMode)) {
			Callboard.Show(39);
			return;
		}

		// Members can vote on every row. Other players vote only on their own side and not at all
		// in single-player modes. Each row still skips itself when empty or when it is the local
		// player.
		if (UserManager.IsMember) {
			for (int i = 0; i < allItem.Count; i++) {
				allItem[i].EnableVote();
			}
		}
		else {
			if (Judger.IsAlone(DataPool.GameMode)) {
				Callboard.Show(552);
				return;
			}

			int side = DataPool.HeroSide;
			if(side == Sides.ALLIANCE) {
				for (int i = 0; i < leftItem.Length; i++) {
					leftItem[i].EnableVote();
				}
			}
			else if(side == Sides.REBEL) {
				for (int i = 0; i < rightItem.Length; i++) {
					rightItem[i].EnableVote();
				}
			}
		}
	}
}
