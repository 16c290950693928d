/*
 * Lists the booster kinds with values copied from ConsumableType, and so from ItemType 3 to 9,
 * which lets casts between the three enums keep their meaning.
 */
namespace UniversalLib
{
	public enum Boosters
	{
		ScoreBooster = (int)ConsumableType.ScoreBooster,
		GetRichBooster = (int)ConsumableType.GetRichBooster,
		PainkillerBooster = (int)ConsumableType.PainkillerBooster,
		DeathStrikeBooster = (int)ConsumableType.DeathStrikeBooster,
		ResurrectionBooster = (int)ConsumableType.ResurrectionBooster,
		AdrenalineBooster = (int)ConsumableType.AdrenalineBooster,
		HealthBooster = (int)ConsumableType.HealthBooster
	}
}
