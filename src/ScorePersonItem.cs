/*
 * Fills one scoreboard row from a player's data. It sets the background by mode and side, the
 * dead, zombie/hunter and hider/seeker markers, the VIP level, kill and death text, score and
 * colour, and loads head and rank textures through the caller's AssetLoader. Optional widgets are
 * null-checked throughout, so a prefab can leave them out. The data overload of Render stores the
 * player for voting. The empty overload, Fix and OnDisable clear the row. EnableVote replaces the
 * score with a vote button that opens the reason dialog for the stored player.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using client;
using client.data;

public class ScorePersonItem : MonoBehaviour {

	const string BG_Dead = "BG_ScoreList_Death";
	const string BG_Red = "BG_ScoreList_Red";
	const string BG_Blue = "BG_ScoreList_Blue";
	const string BG_Cyan = "BG_ScoreList_Green";
	const string BG_Yellow = "BG_ScoreList_Yellow";
	const string BG_Biochem = "BG_ScoreList_Zombie";

	public UITexture head;
	public UILabel playerName;
    public VipLevel vip;
	public UITexture rank;
	public UILabel score;
	public UILabel states;
	public GameObject vote;
	public UISprite infection;
	public UISprite bg;
	public UISprite dead;

	public UILabel relive;
	public UISprite hider_seeker;

	/// <summary>
	/// Player shown in this row. It is null on an empty row, which blocks voting.
	/// </summary>
	client.data.PlayerData playerData;
	/// <summary>
	/// While set, Render leaves the score empty so the vote button takes its place; Clear resets
	/// it.
	/// </summary>
	bool voteEnable;

	protected void Awake() {
        if (vote != null) {
		    UIEventListener.Get(vote).onClick += OnVote;
		    vote.SetActive(false);
        }
        if (dead != null) {
            dead.gameObject.SetActive(false);
        }
        if (infection != null) {
            infection.gameObject.SetActive(false);
        }
        if (vip != null) {
            vip.gameObject.SetActive(false);
        }
        playerName.text = score.text = states.text = string.Empty;
	}

    public IEnumerator Render(AssetLoader loader, int side) {
        // Empty row: the background is chosen from the side alone, and all content is then
        // cleared.
        bg.spriteName = GetBG(null, side);
        Clear();
        yield break;
    }
	
    public IEnumerator Render(AssetLoader loader, client.data.PlayerData data, int side) {
		playerData = data;
		bg.spriteName = GetBG(data, side);

		bool alive = data.Alive;

        if (dead != null) {
		    dead.gameObject.SetActive(!alive);
        }

        if (vip != null) {
            BattleSidePlayer player = CurrentRoom.instance.getUserInfo(data.roleid);
            // The VIP level comes from the room's user info and falls back to 0 when the player is
            // not found there.
            int level = player != null ? player.playerInfo.prop.vipstatus : 0;
            vip.SetLevel(level);
        }

        if (infection != null) {
		    // The zombie marker wins: a matrix zombie gets the mother icon and other zombies the
		    // infection icon. A living hunter gets the hero icon, and anyone else has the marker
		    // hidden.
		    if (data.IsZombie) {
			    infection.gameObject.SetActive(true);
                infection.spriteName = data.IsMatrix ? "Icon_Mother2" : "Icon_Infection";
		    } else if (alive && data.IsHunter) {
			    infection.gameObject.SetActive(true);
                infection.spriteName = "Icon_Hero2";
            } else {
			    infection.gameObject.SetActive(false);
		    }
        }

        // Hide-and-seek only. Players listed by HideSeek show as hiders and the rest as seekers,
        // and the marker is visible only for joined players.
        if (hider_seeker != null && DataPool.IsHideSeek) {
            hider_seeker.gameObject.SetActive(data.joined);
            hider_seeker.spriteName = HideSeek.Contain(data.roleid) ? "Icon_Hider" : "Icon_Seeker";
        }

        // PvE shows kills only; other modes show kills/deaths, for example "7/3".
        if (DataPool.IsPvEMode) {
            states.text = data.killnum.ToString(CultureInfo.InvariantCulture);
        }
        else {
		    states.text = string.Format("{0}/{1}", data.killnum, data.deathtimes);
        }

        if (relive != null) {
            int relives = data.deathtimes;
            // A dead player's count is one less than deaths, floored at 0. With 3 deaths, a dead
            // player shows 2 and a living one shows 3.
            if (!data.Alive) { relives = Mathf.Max(0, data.deathtimes - 1); }
            relive.text = relives.ToString(CultureInfo.InvariantCulture);
        }

		score.text = voteEnable ? string.Empty : data.score.ToString(CultureInfo.InvariantCulture);
		playerName.text = data.name;
		
		Color color = GetColor(data);
		score.color = states.color = playerName.color = color;

		// Head and rank textures are loaded one after the other, and each is applied only after
		// its own load finishes.
		string path = CsUserLogoMgr.instance.GetIconPath(data.head);
		yield return loader.Load(path, true);
		head.mainTexture = AssetLoader.getResource<Texture2D>(path);
		NGUITools.SetActive(head.gameObject, true);

		path = CsRankMgr.instance.getRankIconPath(data.rank);
		yield return loader.Load(path, true);
		rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
		NGUITools.SetActive(rank.gameObject, true);
	}

	public void EnableVote() {
		// Voting is refused on an empty row and on the local player's own row.
		if (playerData == null || UserManager.isOwner(playerData.roleid)) {
			return;
		}

		if (vote != null) {
			voteEnable = true;
			vote.SetActive(true);
			score.text = string.Empty;
		}
	}

	/// <summary>
	/// Single-player modes always use cyan. Hide modes use blue for alliance players and red
	/// otherwise, including empty rows. With data, biochem and PvE use the zombie or yellow sprite,
	/// dead players get the dead sprite, and the rest get their side's colour. Empty rows use the
	/// zombie sprite in biochem and PvE, and otherwise follow the given side.
	/// </summary>
	static string GetBG(client.data.PlayerData data, int side) {
		int gameMode = DataPool.GameMode;
		if (Judger.IsAlone(gameMode)) {
			return BG_Cyan;
		}

		if (Judger.IsHide(gameMode)) {
			return data != null && data.side == Sides.ALLIANCE ? BG_Blue : BG_Red;
		}

		if (data != null) {
			if (Judger.IsBiochemistry(gameMode)) {
				return data.IsZombie ? BG_Biochem : BG_Yellow;
			}
			else if (Judger.IsPvE(gameMode)) {
				return data.IsZombie ? BG_Biochem : BG_Yellow;
			}
			if (!data.Alive) {
				return BG_Dead;
			}

			switch (data.side) {
				case Sides.ALLIANCE:
					return BG_Blue;
				case Sides.REBEL:
					return BG_Red;
				case Sides.UNKNOWN:
					return BG_Yellow;
				default:
					return BG_Dead;
			}
		}
		else {
			if (Judger.IsBiochemistry(gameMode)) {
				return BG_Biochem;
			}
			if (Judger.IsPvE(gameMode)) {
				return BG_Biochem;
			}

			switch (side) {
				case Sides.ALLIANCE:
					return BG_Blue;
				case Sides.REBEL:
					return BG_Red;
				default:
					return BG_Dead;
			}
		}
	}

	/// <summary>
	/// In single-player modes the local hero gets Alliance colour and everyone else Hero colour.
	/// Elsewhere the hero gets Hero colour, biochem colours by zombie state, and other modes use
	/// the side colour, or grey when dead.
	/// </summary>
	static Color GetColor(client.data.PlayerData data) {
        bool hero = DataPool.IsHero(data.roleid);
        int gameMode = DataPool.GameMode;
        if (Judger.IsAlone(gameMode)) {
            return hero ? Colors.Alliance : Colors.Hero;
        }
        else if (hero) {
            return Colors.Hero;
        }
        else if (Judger.IsBiochemistry(gameMode)) {
            return DataPool.IsZombie(data.roleid) ? Colors.Zombie : Colors.Human;
        }
        else {
            return data.Alive ? Colors.GetSideColor(data.side) : Color.gray;
        }
	}

	protected void OnDisable() {
		Clear();
	}

	/// <summary>
	/// Marks a slot that holds no player: it is cleared and given the dead background.
	/// </summary>
	public void Fix() {
		Clear();
        bg.spriteName = BG_Dead;
	}

	/// <summary>
	/// Resets text, textures and markers but not the background sprite. Clearing playerData and
	/// voteEnable stops a reused row from voting for its previous player.
	/// </summary>
	protected void Clear() {
		states.text = string.Empty;
		score.text = string.Empty;
		playerName.text = string.Empty;
        if (relive != null) {
        	relive.text = string.Empty;
        }
		head.mainTexture = null;
		rank.mainTexture = null;

		playerData = null;
		voteEnable = false;

        if (dead != null) {
		    dead.gameObject.SetActive(false);
        }
        if (infection != null) {
		    infection.gameObject.SetActive(false);
        }
        if (vote != null) {
		    vote.SetActive(false);
        }
        if (vip != null) {
            vip.gameObject.SetActive(false);
        }
        if (hider_seeker != null) {
            hider_seeker.gameObject.SetActive(false);
        }
	}

	void OnVote(GameObject go) {
		// The target id goes through the static VoteReasonDlg.Roleid, set before the dialog loads.
		if (playerData != null) {
			VoteReasonDlg.Roleid = playerData.roleid;
			DialogMgr.Load("VoteReason");
		}
	}
}
