using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The month card's price in gems and its renew price.
/// </summary>
public class CardMonthCell : MonoBehaviour
{
	public UILabel price;
	public UILabel renew;

	public void SetInfo(Card card)
	{
		price.text = card.priceGem.ToString();
		renew.text = card.renewGem.ToString();
	}
}
