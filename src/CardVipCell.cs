using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The honor a card adds to each win.
/// </summary>
public class CardVipCell : MonoBehaviour
{
	public UILabel honor;

	public void SetInfo(Card card)
	{
		honor.text = card.winAddHonor.ToString();
	}
}
