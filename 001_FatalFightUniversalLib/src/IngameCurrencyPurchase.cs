/*
 * Purchasable items and unlocks, each with a fixed explicit number. SelectedSkill stores a
 * character as this type, so these numbers end up in saved progress. The numbers fall in bands:
 * boosters from 3, the social item and cosmetics from 200, story skills from 271, chest packs from
 * 283, later items 303 to 308 and 401 to 423.
 */
namespace FatalFightUniversalLib
{
    public enum IngameCurrencyPurchase
    {
		Invalid = 0, //We can not work with this enum, if there is no mentions of 0 invalid value
		/// <summary>
		/// Booster values 3 to 9 equal the implicit values of the same-named ConsumableType
		/// members, so a cast between the two enums maps each booster to itself.
		/// </summary>
		HealthBooster = 3,
		ScoreBooster = 4,
		GetRichBooster = 5,
		PainkillerBooster = 6,
		DeathStrikeBooster = 7,
		ResurrectionBooster = 8,
		AdrenalineBooster = 9,

		//NEW SOCIAL OR COMPLEX BUYS
		Facebook = 200,

		/// <summary>
		/// Sets for boys
		/// </summary>
		SilverHat = 201,
		GoldHat = 202,

		//NEW girl life purchases
		GirlCharacter = 203,
		GirlAccessoryAngelWings = 204,
		GirlAccessoryBuddhaStatue = 205,
		GirlAccessoryChineseSword = 206,
		GirlAccessoryDemonShield = 207,
		GirlAccessoryDragonWings = 208,
		GirlAccessoryDualKatanas = 209,
		GirlAccessoryFan = 210,
		GirlAccessoryGiantScroll = 211,
		GirlAccessoryMagicCrystal = 212,
		GirlAccessoryNinjaRacoon = 213,
		GirlAccessoryQuilver = 214,
		GirlAccessoryShuriken = 215,
		GirlCostumeAmazon = 216,
		GirlCostumeBride = 217,
		GirlCostumeEnforcer = 218,
		GirlCostumeKunoichi = 219,
		GirlCostumeShrineMaiden = 220,
		GirlCostumeTraditional = 221,
		GirlCostumeWarrior = 222,
		GirlHatAssassinsHood = 223,
		GirlHatBandana = 224,
		GirlHatBlackSunglasses = 225,
		GirlHatDiamondCrown = 226,
		GirlHatFlamingSkull = 227,
		GirlHatGoldenDiadem = 228,
		GirlHatHighHair = 229,
		GirlHatKunoichiMask = 230,
		GirlHatPeasantHat = 231,
		GirlHatSpectacles = 232,
		GirlHatVikingHelmet = 233,
		GirlHatWarriorHelmet = 234,

		//NEW male life purchases
		MonkAccessoryAngelWings = 235,
		MonkAccessoryBackpack = 236,
		MonkAccessoryChineseSword = 237,
		MonkAccessoryDragonWings = 238,
		MonkAccessoryDualKatanas = 239,
		MonkAccessoryFlag = 240,
		MonkAccessoryFoodBasket = 241,
		MonkAccessoryGiantScroll = 242,
		MonkAccessoryQuilver = 243,
		MonkAccessorySuspiciousBrew = 244,
		MonkAccessoryToolbox = 245,
		MonkAccessoryTotem = 246,
		MonkCostumeBlackBelt = 247,
		MonkCostumeBusinessSuit = 248,
		MonkCostumeFurious = 249,
		MonkCostumeGeneral = 250,
		MonkCostumePanda = 251,
		MonkCostumeRavaged = 252,
		MonkCostumeTraditional = 253,
		MonkHatBandana = 254,
		MonkHatBlackSunglasses = 255,
		MonkHatDemonMask = 256,
		MonkHatFlamingSkull = 257,
		MonkHatGeneralHelmet = 258,
		MonkHatGrinder = 259,
		MonkHatPandaHead = 260,
		MonkHatPeasantHat = 261,
		MonkHatRedCap = 262,
		MonkHatSpectacles = 263,
		MonkHatTraditionalHat = 264,
		MonkHatVikingHelmet = 265,

		/// <summary>
		/// MonkCharacter, Kuno, Monk and Girl take 266 to 269, after the monk items and apart from
		/// GirlCharacter at 203.
		/// </summary>
		MonkCharacter = 266,
		Kuno = 267,
		Monk = 268,
		Girl = 269,
		/// <summary>
		/// MonkHatPumpkinHead at 270 is a separate value from MonkPumpkinHead at 306.
		/// </summary>
		MonkHatPumpkinHead = 270,

		//NEW story skills
		SkillTreeOfLife = 271,
		SkillRipper = 272,
		SkillHiddenPerfection = 273,
		SkillPathOfCrushingStream = 274,
		SkillPathOfEmptyHand = 275,
		SkillPathOfHumility = 276,
		SkillRageBlast = 277,
		SkillHellfire = 278,

		//Chest Packs
		GoldPack1 = 283,
		GoldPack2 = 284,
		GoldPack3 = 285,
		GoldPack4 = 286,
		GoldPack5 = 287,

		HealthPack1 = 288,
		HealthPack2 = 289,
		HealthPack3 = 290,
		HealthPack4 = 291,
		HealthPack5 = 292,

		SilverPack1 = 293,
		SilverPack2 = 294,
		SilverPack3 = 295,
		SilverPack4 = 296,
		SilverPack5 = 297,

		StaminaPack1 = 298,
		StaminaPack2 = 299,
		StaminaPack3 = 300,
		StaminaPack4 = 301,
		StaminaPack5 = 302,

		//NEW FOR ALLAWEEN 2020
		GirlHatWitchHat = 303,
		GirlCostumeWitch = 304,
		MonkCostumeZombie = 305,
		MonkPumpkinHead = 306,
		MonkAccessoryNinjaVoodooDoll = 307,
		GirlAccessoryNinjaVoodooDoll = 308,

		//NEW FOR FATAL FIGHT LIBERTY
		MedalPack1 = 401,
		Silver1 = 402,
		Resurrection1 = 403,
		Resurrection2 = 404,
		Resurrection3 = 405,
		Resurrection4 = 406,
		Resurrection5 = 407,

		SkillSlot4 = 408,
		SkillSlot5 = 409,

		RemoveAds = 410,

		/// <summary>
		/// These skills take the consecutive values 411 to 422, after the slot and ad items.
		/// </summary>
		SkillFrostRay = 411,
		SkillHeavenlySword = 412,
		SkillInternalReserves = 413,
		SkillKiStrikes = 414,
		SkillLesserDeflection = 415,
		SkillRangedMastery = 416,
		SkillWeakness = 417,
		SkillWeaponMastery = 418,
		SkillWingsOfThePhoenix = 419,
		SkillWinterChill = 420,
		SkillTornado = 421,
		SkillEarthQuake = 422,

		/// <summary>
		/// The highest value. A new member needs a number above 423 or in an unassigned gap,
		/// because a reused number would alias an existing member.
		/// </summary>
		GoldMedal = 423
	}
}
