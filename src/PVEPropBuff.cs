/*
 * Shows PvE buff state: a row of sprites tinted by how many team buffs the room's players hold,
 * the user's team buff icon, and icons for the user's own non-team buffs. It refreshes on enable
 * and on the fight manager's buff events, and clears everything on disable. Icons load
 * asynchronously through an AssetLoader, either one added to this object or the current window's,
 * chosen on the first enable and then kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

public class PVEPropBuff : MonoBehaviour
{
	public UISprite[] teambuff;
	public UITexture teamTexture;
	public UITexture[] selfTexture;

	public Color colorNone = Color.black;
	public Color colorHave = new Color(0x64 / 255F, 0xf0 / 255F, 0xc8 / 255F);

	protected AssetLoader loader;
	public bool selfLoader = true;

	protected void OnEnable()
	{
		if (loader == null)
		{
			loader = selfLoader ? gameObject.AddComponent<AssetLoader>() : WindowMgr.current.loader;
		}
		RefreshTeamBuff();
		RefreshSelfBuff();
		FightManager.BuffListChanged += OnListChanged;
		FightManager.BuffChanged += OnBuffChanged;
	}

	protected void OnDisable()
	{
		FightManager.BuffListChanged -= OnListChanged;
		FightManager.BuffChanged -= OnBuffChanged;
		ResetBuff();
	}

	private void OnListChanged(int roleid)
	{
		RefreshTeamBuff();
	}

	private void OnBuffChanged(int roleid, int buffid, bool add)
	{
		RefreshTeamBuff();
		// Own icons reload only when the changed role is the user; the team row always updates,
		// since buffs of any player count there.
		if (UserManager.isOwner(roleid))
		{
			RefreshSelfBuff();
		}
	}

	private void RefreshTeamBuff()
	{
		InitialProp teamProp = CurrentRoom.instance.UserTeamBuff();
		if (teamProp != null)
		{
			StartCoroutine(LoadBuffTexture(teamTexture, teamProp.icon));
		}
		else if (teamTexture != null)
		{
			teamTexture.mainTexture = null;
		}

		List<InitialProp> props = new List<InitialProp>();
		// Team buffs are counted across every player's list; for example, 2 team buffs and 4
		// sprites tint the first 2 with colorHave and the last 2 with colorNone.
		foreach (List<int> prop in CurrentRoom.instance.buffs.Values)
		{
			for (int i = 0; i < prop.Count; ++i)
			{
				teamProp = GameData.instance.GetInitialProp(prop[i]);
				if (teamProp != null && teamProp.isTeam != 0)
				{
					props.Add(teamProp);
				}
			}
		}

		int e = 0;
		for (; e < props.Count && e < teambuff.Length; ++e)
		{
			teambuff[e].color = colorHave;
		}
		for (; e < teambuff.Length; ++e)
		{
			teambuff[e].color = colorNone;
		}
	}

	private void RefreshSelfBuff()
	{
		LoadSelfTexture(CurrentRoom.instance.GetBuff(UserManager.GetUserId()));
	}

	private void ResetBuff()
	{
		for (int i = 0; i < teambuff.Length; ++i)
		{
			teambuff[i].color = colorNone;
		}
		if (teamTexture != null)
		{
			teamTexture.mainTexture = null;
		}
		if (selfTexture != null)
		{
			for (int j = 0; j < selfTexture.Length; j++)
			{
				selfTexture[j].mainTexture = null;
			}
		}
	}
	
	private void LoadSelfTexture(List<int> props)
	{
		if (selfTexture == null)
		{
			return;
		}

		if (props == null || props.Count < 1)
		{
			for (int i = 0; i < selfTexture.Length; ++i)
			{
				selfTexture[i].mainTexture = null;
			}
		}
		else
		{
			int e = 0;
			// Slots fill in order with non-team buffs only, and unknown ids are skipped; for
			// example, buffs [team, a, b] with 3 slots load a and b into slots 0 and 1 and blank
			// slot 2.
			for (int i = 0; e < selfTexture.Length && i < props.Count; ++i)
			{
				InitialProp prop = GameData.instance.GetInitialProp(props[i]);
				if (prop == null || prop.isTeam != 0)
				{
					continue;
				}
				StartCoroutine(LoadBuffTexture(selfTexture[e], prop.icon));
				++e;
			}
			for (; e < selfTexture.Length; ++e)
			{
				selfTexture[e].mainTexture = null;
			}
		}
	}

	private IEnumerator LoadBuffTexture(UITexture tex, string path)
	{
		if (tex == null)
		{
			yield break;
		}
		
		yield return 0;
		// The icon name becomes a path, the asset is loaded, and the texture is then taken from
		// the loader's resources under that path.
		path = GameData.GetInitialPropPath(path);
		yield return loader.Load(path, true);
		tex.mainTexture = AssetLoader.getResource<Texture2D>(path);
	}
}
