/*
 * When disabled, the card hides and blanks its head and rank textures and empties the level and
 * name labels, so a reused card shows nothing from before.
 */
using UnityEngine;

public class MatchPlayerCard : MonoBehaviour 
{
	public UITexture headIcon;
    public UITexture rankIcon;
    public UILabel playerLV;
    public VipLevel vipLevel;
    public UILabel playerName;

    public void OnDisable()
    {
        headIcon.gameObject.SetActive(false);
        rankIcon.gameObject.SetActive(false);
        headIcon.mainTexture = null;
        rankIcon.mainTexture = null;
        // Level and name labels are optional, so each is cleared only when assigned.
        if (playerLV != null)
        {
            playerLV.text = string.Empty;
        }

        if (playerName != null)
        {
            playerName.text = string.Empty;
        }
    }
}
