/*
 * Renders one side's kill lines. Each KillLine child gets the side's player at the same index,
 * coloured by mode, or only a background when there are more lines than players. Awake collects
 * the lines, including inactive ones, and Render collects them again if they are missing.
 * EnableVote forwards to the lines that are visible, and disabling the record hides every line.
 */
using System.Collections.Generic;
using UnityEngine;

using client;
using client.data;

public class SideRecord : MonoBehaviour {
	public int side;

	private KillLine[] mKillLines;

	public void Awake() {
		mKillLines = gameObject.GetComponentsInChildren<KillLine>(true);
	}

	public void Render(AssetLoader loader) {
		if (null == mKillLines) {
			mKillLines = gameObject.GetComponentsInChildren<KillLine>(true);
		}

		int mode = DataPool.GameMode;
		bool isBiochem = Judger.IsBiochemistry(mode);
		bool isAlone = Judger.IsAlone(mode);

		List<client.data.PlayerData> datas = DataPool.GetPlayerDatas(side);
		for (int i = 0; i < mKillLines.Length; i++) {
			KillLine bar = mKillLines[i];
			// Lines past the player count get null data and show only a background; single-player
			// modes use the UNKNOWN background.
			client.data.PlayerData data = i < datas.Count ? datas[i] : null;
			if (data != null) {
				bar.SetDataSource(data);
				// In biochem the hero overrides the zombie or human colour. In single-player modes
				// the hero gets Alliance colour and others Hero colour. Otherwise the checks run
				// hero first, then grey for dead players, then the side colour.
				if (isBiochem) {
					Color color = DataPool.IsZombie(data.roleid) ? Colors.Zombie : Colors.Human;
					if (DataPool.IsHero(data.roleid)) {
						color = Colors.Hero;
					}
					bar.playerName.color = bar.states.color = bar.score.color = color;
				}
				else if (isAlone) {
					Color color = (data.roleid == DataPool.HeroID) ? Colors.Alliance : Colors.Hero;
					bar.playerName.color = bar.states.color = bar.score.color = color;
				}
				else if (data.roleid == DataPool.HeroID) {
					bar.playerName.color = bar.states.color = bar.score.color = Colors.Hero;
				}
				else if (!data.Alive) {
					bar.playerName.color = bar.states.color = bar.score.color = Color.gray;
				}
				else {
					Color color = Colors.GetSideColor(side);
					bar.playerName.color = bar.states.color = bar.score.color = color;
				}

				NGUITools.SetActive(bar.gameObject, true);
				StartCoroutine(bar.Render(loader));
			}
			else {
				NGUITools.SetActive(bar.gameObject, true);
				bar.RenderBG(isAlone ? Sides.UNKNOWN : side);
			}
		}
	}

	public void EnableVote() {
		// Does nothing with one line or fewer, and enables only lines currently active in the
		// hierarchy.
		if (null == mKillLines || mKillLines.Length <= 1) { return; }
		for (int i = 0; i < mKillLines.Length; i++) {
			KillLine bar = mKillLines[i];
			if (bar.gameObject.activeInHierarchy)
			bar.EnableVote();
		}
	}

	public void OnDisable() {
		foreach (KillLine item in mKillLines) {
			if (null != item && item.gameObject.activeSelf) {
				item.gameObject.SetActive(false);
			}
		}
	}
}
