/*
 * Numbers every item kind: consumables use 0 to 16, and other goods such as characters, clothing,
 * pets, skills and ad removal start at 100.
 */
namespace UniversalLib
{
	public enum ItemType
	{
		Other = 0,
		Health = 1,
		Gold = 11,
		Silver = 10,
		Stamina = 2,
		Real = 14,
		//boosters
		AdrenalineBooster = 9,
		DeathStrikeBooster = 7,
		GetRichBooster = 5,
		HealthBooster = 3,
		PainkillerBooster = 6,
		ResurrectionBooster = 8,
		ScoreBooster = 4,
		Amulet = 15,
		ExtraStamina = 13,
		Star = 16,
		Character = 100,
		Hat = 101,
		Shirt = 102,
		Accessory = 103,
		Pet = 104,
		Stance = 105,
		Skill = 106,
		RemoveAds = 107,
	}
}
