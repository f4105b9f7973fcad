/// <summary>
/// The card ids: the month card and the two week cards.
/// </summary>
public enum CardType
{
	CARD_TYPE_1 = 1,
	CARD_TYPE_2 = 2,
	CARD_TYPE_3 = 3,
}
