/// <summary>
/// Concept word ids that the code names.
/// </summary>
public enum ConceptID
{
	CONCEPT_MONEY = 1,
	CONCEPT_HONOUR = 2,
	CONCEPT_DIAMOND = 3,
	CONCEPT_EXP = 4,
	CONCEPT_PASS = 5,
	CONCEPT_LUCKY_TICKET = 6,
	CONCEPT_BUY_1 = 7,
	CONCEPT_RENEW = 8,
}
