using System.Globalization;
using com.syvanex.data;

/// <summary>
/// Shows prices, rewards and gifts on the screens' sprites and labels.
/// </summary>
public partial class GameData
{
	// The currency sprites: gem, blood gem, gold, experience, point; and the concept word of each.
	private static readonly string[] CurrencySprites = { "Gem", "BloodGem", "Gold", "Exp", "Point" };
	private static readonly int[] CurrencyConcepts = {
		(int)ConceptID.CONCEPT_DIAMOND, (int)ConceptID.CONCEPT_HONOUR, (int)ConceptID.CONCEPT_MONEY, (int)ConceptID.CONCEPT_EXP, 0
	};

	/// <summary>
	/// Shows the first currency with a price above zero; with none, hides the icon and empties
	/// the label.
	/// </summary>
	public static void SetIconPrice(UISprite icon, UILabel label, int gem, int bloodGem, int gold, int exp = 0, int point = 0)
	{
		int[] values = { gem, bloodGem, gold, exp, point };
		for (int i = 0; i < values.Length; i++) {
			if (values[i] > 0) {
				icon.gameObject.SetActive(true);
				icon.spriteName = CurrencySprites[i];
				label.text = values[i].ToString(CultureInfo.InvariantCulture);
				return;
			}
		}
		icon.gameObject.SetActive(false);
		label.text = string.Empty;
	}

	public static void SetIconPrice(UISprite icon, UILabel label, Price price, int times = 1)
	{
		SetIconPrice(icon, label, price.gem * times, price.bloodGem * times, price.gold * times);
	}

	public static void SetIconPrice(UISprite icon, UILabel label, Shop shop, int count)
	{
		SetIconPrice(icon, label, shop.gem * count, shop.bloodGem * count, shop.gold * count);
	}

	/// <summary>
	/// As SetIconPrice, and the currency's name beside it.
	/// </summary>
	public static void SetIconNamePrice(UISprite icon, UILabel name, UILabel label, int gem, int bloodGem, int gold, int exp, int point)
	{
		SetIconPrice(icon, label, gem, bloodGem, gold, exp, point);
		int[] values = { gem, bloodGem, gold, exp, point };
		name.text = string.Empty;
		for (int i = 0; i < values.Length; i++) {
			if (values[i] > 0) {
				name.text = TextPool.GetConcept(CurrencyConcepts[i]);
				return;
			}
		}
	}

	/// <summary>
	/// One icon and amount per reward above zero, in order; the slots left over are hidden.
	/// </summary>
	public static void SetIconAmounts(UISprite[] icons, UILabel[] amounts, int gem, int honor, int gold, int exp, int point)
	{
		int[] values = { gem, honor, gold, exp, point };
		int slot = 0;
		for (int i = 0; i < values.Length && slot < icons.Length; i++) {
			if (values[i] > 0) {
				icons[slot].gameObject.SetActive(true);
				icons[slot].spriteName = CurrencySprites[i];
				amounts[slot].text = values[i].ToString(CultureInfo.InvariantCulture);
				slot++;
			}
		}
		for (; slot < icons.Length; slot++) {
			icons[slot].gameObject.SetActive(false);
			amounts[slot].text = string.Empty;
		}
	}

	/// <summary>
	/// Shows the gift's icon, name and description; false when there is no such gift.
	/// </summary>
	public static bool SetGiftDetail(UISprite icon, UILabel name, UILabel desc, int giftid)
	{
		Gift gift = instance.GetGift(giftid);
		if (gift == null) {
			return false;
		}
		icon.spriteName = gift.icon;
		name.text = gift.name;
		desc.text = gift.desc;
		return true;
	}
}
