/*
 * Player card holding head, name, rank, level, ready, VIP and month-card widgets. On disable it
 * hides the head and rank, drops their textures and blanks the name; level, ready and month card
 * are optional and are reset only when assigned.
 */
using com.syvanex.data;
using UnityEngine;

public class PlayerCard : MonoBehaviour
{
	public UITexture head;
	public UISprite ownerState;
	public UILabel playerName;
	public UITexture rank;
	public UILabel level;
	public UISprite ready;
	public UISprite[] vips;
	public GameObject monthCard;
	public VipLevel vipLevel;
	
	public void OnDisable()
	{
		NGUITools.SetActive(head.gameObject, false);
		NGUITools.SetActive(rank.gameObject, false);
		rank.mainTexture = null;
		head.mainTexture = null;
		playerName.text = string.Empty;
		if (level != null)
		{
			level.text = string.Empty;
		}
		if (ready != null)
		{
			NGUITools.SetActive(ready.gameObject, false);
		}
		if (monthCard != null)
		{
			NGUITools.SetActive(monthCard, false);
		}
	}
}
