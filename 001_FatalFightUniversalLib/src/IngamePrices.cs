/*
 * Holds two static lookup tables keyed by IngameCurrencyPurchase. Prices gives what each purchase
 * costs, as a number plus a ConsumableType currency (Gold, Silver or Real). Products gives what
 * some of those purchases hand over, as a ConsumableType plus a count. A caller pairs the two for
 * the same key: GoldPack1 costs 5 Real and yields 80 Gold, and SilverPack3 costs 20 Real and
 * yields 50000 Silver. Both tables are built once, when the class is first touched. Nothing ties
 * their key sets together, so a key in one need not be in the other.
 */
using System.Collections.Generic;

namespace FatalFightUniversalLib
{
    /// <summary>
    /// Both fields are public, static and writable. Any code can replace a table or change an
    /// entry, and every later reader in the process sees that change.
    /// </summary>
    public static class IngamePrices
    {
        /// <summary>
        /// Each key may appear only once. The collection initializer calls Add for every pair, so a
        /// repeated key would throw ArgumentException while the type initializes, and every later
        /// access to IngamePrices would then fail with TypeInitializationException. Read the number
        /// against its ConsumableType: GirlHatWitchHat costs 70000 Silver, while GirlCostumeWitch
        /// costs 500 Gold. Cosmetics, skills, skill slots and characters have a Price here but no
        /// entry in Products. Reading Products with the indexer for them throws
        /// KeyNotFoundException, whereas TryGetValue returns false.
        /// </summary>
        public static Dictionary<IngameCurrencyPurchase, Price> Prices = new Dictionary<IngameCurrencyPurchase, Price>()
        {
            { IngameCurrencyPurchase.AdrenalineBooster, new Price(3, ConsumableType.Gold) },
            { IngameCurrencyPurchase.DeathStrikeBooster, new Price(3000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GetRichBooster, new Price(1500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.HealthBooster, new Price(1000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.PainkillerBooster, new Price(250, ConsumableType.Silver) },
            { IngameCurrencyPurchase.ResurrectionBooster, new Price(3, ConsumableType.Gold) },
            { IngameCurrencyPurchase.ScoreBooster, new Price(750, ConsumableType.Silver) },

            { IngameCurrencyPurchase.SilverHat, new Price(5, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GoldHat, new Price(6, ConsumableType.Gold) },

            { IngameCurrencyPurchase.MedalPack1, new Price(500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.Silver1, new Price(10, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlAccessoryAngelWings, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryBuddhaStatue, new Price(50000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryChineseSword, new Price(200, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlAccessoryDemonShield, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlAccessoryDragonWings, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryDualKatanas, new Price(12000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryFan, new Price(15000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryGiantScroll, new Price(5000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryMagicCrystal, new Price(100, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlAccessoryNinjaRacoon, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryQuilver, new Price(7500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryShuriken, new Price(10000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlCostumeAmazon, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlCostumeBride, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlCostumeEnforcer, new Price(700, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlCostumeKunoichi, new Price(150, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlCostumeShrineMaiden, new Price(17500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlCostumeTraditional, new Price(5000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlCostumeWarrior, new Price(200, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlHatAssassinsHood, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatBandana, new Price(12000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatBlackSunglasses, new Price(12000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatDiamondCrown, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatFlamingSkull, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatGoldenDiadem, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatHighHair, new Price(75, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlHatKunoichiMask, new Price(10000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatPeasantHat, new Price(1000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatSpectacles, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatVikingHelmet, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlHatWarriorHelmet, new Price(7500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryAngelWings, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryBackpack, new Price(15000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryChineseSword, new Price(200, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkAccessoryDragonWings, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryDualKatanas, new Price(12000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryFlag, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryFoodBasket, new Price(150, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkAccessoryGiantScroll, new Price(5000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryQuilver, new Price(7500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessorySuspiciousBrew, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryToolbox, new Price(100, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkAccessoryTotem, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkCostumeBlackBelt, new Price(150, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkCostumeBusinessSuit, new Price(700, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkCostumeFurious, new Price(17500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkCostumeGeneral, new Price(200, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkCostumePanda, new Price(15000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkCostumeRavaged, new Price(2500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkCostumeTraditional, new Price(25000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatBandana, new Price(10000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatBlackSunglasses, new Price(12000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatDemonMask, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatFlamingSkull, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatGeneralHelmet, new Price(7500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatGrinder, new Price(2500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatPandaHead, new Price(250, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkHatPeasantHat, new Price(1000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatRedCap, new Price(8000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatSpectacles, new Price(300, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkHatTraditionalHat, new Price(100, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkHatVikingHelmet, new Price(300, ConsumableType.Silver) },

            { IngameCurrencyPurchase.GoldPack1, new Price(5, ConsumableType.Real) },
            { IngameCurrencyPurchase.GoldPack2, new Price(10, ConsumableType.Real) },
            { IngameCurrencyPurchase.GoldPack3, new Price(25, ConsumableType.Real) },
            { IngameCurrencyPurchase.GoldPack4, new Price(50, ConsumableType.Real) },
            { IngameCurrencyPurchase.GoldPack5, new Price(100, ConsumableType.Real) },

            { IngameCurrencyPurchase.HealthPack1, new Price(3, ConsumableType.Gold) },
            { IngameCurrencyPurchase.HealthPack2, new Price(12, ConsumableType.Gold) },
            { IngameCurrencyPurchase.HealthPack3, new Price(25, ConsumableType.Gold) },
            { IngameCurrencyPurchase.HealthPack4, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.HealthPack5, new Price(150, ConsumableType.Gold) },

            { IngameCurrencyPurchase.SilverPack1, new Price(5, ConsumableType.Real) },
            { IngameCurrencyPurchase.SilverPack2, new Price(10, ConsumableType.Real) },
            { IngameCurrencyPurchase.SilverPack3, new Price(20, ConsumableType.Real) },
            { IngameCurrencyPurchase.SilverPack4, new Price(50, ConsumableType.Real) },
            { IngameCurrencyPurchase.SilverPack5, new Price(100, ConsumableType.Real) },

            { IngameCurrencyPurchase.StaminaPack1, new Price(500, ConsumableType.Silver) },
            { IngameCurrencyPurchase.StaminaPack2, new Price(10, ConsumableType.Gold) },
            { IngameCurrencyPurchase.StaminaPack3, new Price(25, ConsumableType.Gold) },
            { IngameCurrencyPurchase.StaminaPack4, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.StaminaPack5, new Price(100, ConsumableType.Gold) },

            { IngameCurrencyPurchase.Facebook, new Price(0, ConsumableType.Gold) },
            { IngameCurrencyPurchase.Resurrection1, new Price(1, ConsumableType.Gold) },
            { IngameCurrencyPurchase.Resurrection2, new Price(5, ConsumableType.Gold) },
            { IngameCurrencyPurchase.Resurrection3, new Price(10, ConsumableType.Gold) },
            { IngameCurrencyPurchase.Resurrection4, new Price(15, ConsumableType.Gold) },
            { IngameCurrencyPurchase.Resurrection5, new Price(20, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GoldMedal, new Price(150, ConsumableType.Gold) },
            { IngameCurrencyPurchase.RemoveAds, new Price(1, ConsumableType.Real) },

            { IngameCurrencyPurchase.SkillEarthQuake, new Price(75, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillFrostRay, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillHeavenlySword, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillInternalReserves, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillKiStrikes, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillLesserDeflection, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillRangedMastery, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillTornado, new Price(75, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillWeakness, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillWeaponMastery, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillWingsOfThePhoenix, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillWinterChill, new Price(50, ConsumableType.Gold) },

            { IngameCurrencyPurchase.SkillSlot4, new Price(100, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillSlot5, new Price(100, ConsumableType.Gold) },

            { IngameCurrencyPurchase.GirlCharacter, new Price(1000, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkCharacter, new Price(1000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.Kuno, new Price(250, ConsumableType.Gold) },
            { IngameCurrencyPurchase.Monk, new Price(0, ConsumableType.Silver) },
            { IngameCurrencyPurchase.Girl, new Price(1000, ConsumableType.Gold) },

            { IngameCurrencyPurchase.GirlCostumeWitch, new Price(500, ConsumableType.Gold) },
            { IngameCurrencyPurchase.GirlHatWitchHat, new Price(70000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.MonkAccessoryNinjaVoodooDoll, new Price(300, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkCostumeZombie, new Price(500, ConsumableType.Gold) },
            { IngameCurrencyPurchase.MonkHatPumpkinHead, new Price(20000, ConsumableType.Silver) },
            { IngameCurrencyPurchase.GirlAccessoryNinjaVoodooDoll, new Price(300, ConsumableType.Gold) },

            { IngameCurrencyPurchase.SkillTreeOfLife, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillRipper, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillHiddenPerfection, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillPathOfCrushingStream, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillPathOfEmptyHand, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillPathOfHumility, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillRageBlast, new Price(50, ConsumableType.Gold) },
            { IngameCurrencyPurchase.SkillHellfire, new Price(50, ConsumableType.Gold) },
        };

        /// <summary>
        /// Covers 33 purchases: Facebook, five each of the Gold, Silver, Health and Stamina packs,
        /// the seven boosters, and Resurrection1 to Resurrection5. The ConsumableType names what is
        /// granted and the number says how many; for example, HealthPack2 grants 5 Amulet and
        /// StaminaPack3 grants 8 ExtraStamina. Larger packs return more per unit paid: GoldPack1
        /// gives 80 Gold for 5 Real, which is 16 per unit, while GoldPack5 gives 2240 for 100,
        /// which is 22.4 per unit. Facebook and the Resurrection entries carry
        /// ConsumableType.Invalid rather than a currency or item type.
        /// </summary>
        public static Dictionary<IngameCurrencyPurchase, Product> Products = new Dictionary<IngameCurrencyPurchase, Product>()
        {
            { IngameCurrencyPurchase.Facebook, new Product(ConsumableType.Invalid, 0) },
            { IngameCurrencyPurchase.GoldPack1, new Product(ConsumableType.Gold, 80) },
            { IngameCurrencyPurchase.GoldPack2, new Product(ConsumableType.Gold, 192) },
            { IngameCurrencyPurchase.GoldPack3, new Product(ConsumableType.Gold, 400) },
            { IngameCurrencyPurchase.GoldPack4, new Product(ConsumableType.Gold, 1080) },
            { IngameCurrencyPurchase.GoldPack5, new Product(ConsumableType.Gold, 2240) },
            { IngameCurrencyPurchase.HealthPack1, new Product(ConsumableType.Amulet, 1) },
            { IngameCurrencyPurchase.HealthPack2, new Product(ConsumableType.Amulet, 5) },
            { IngameCurrencyPurchase.HealthPack3, new Product(ConsumableType.Amulet, 15) },
            { IngameCurrencyPurchase.HealthPack4, new Product(ConsumableType.Amulet, 30) },
            { IngameCurrencyPurchase.HealthPack5, new Product(ConsumableType.Amulet, 0) },
            { IngameCurrencyPurchase.SilverPack1, new Product(ConsumableType.Silver, 10000) },
            { IngameCurrencyPurchase.SilverPack2, new Product(ConsumableType.Silver, 24000) },
            { IngameCurrencyPurchase.SilverPack3, new Product(ConsumableType.Silver, 50000) },
            { IngameCurrencyPurchase.SilverPack4, new Product(ConsumableType.Silver, 130000) },
            { IngameCurrencyPurchase.SilverPack5, new Product(ConsumableType.Silver, 280000) },
            { IngameCurrencyPurchase.StaminaPack1, new Product(ConsumableType.ExtraStamina, 1) },
            { IngameCurrencyPurchase.StaminaPack2, new Product(ConsumableType.ExtraStamina, 3) },
            { IngameCurrencyPurchase.StaminaPack3, new Product(ConsumableType.ExtraStamina, 8) },
            { IngameCurrencyPurchase.StaminaPack4, new Product(ConsumableType.ExtraStamina, 20) },
            { IngameCurrencyPurchase.StaminaPack5, new Product(ConsumableType.ExtraStamina, 50) },
            { IngameCurrencyPurchase.AdrenalineBooster, new Product(ConsumableType.AdrenalineBooster, 1) },
            { IngameCurrencyPurchase.DeathStrikeBooster, new Product(ConsumableType.DeathStrikeBooster, 1) },
            { IngameCurrencyPurchase.GetRichBooster, new Product(ConsumableType.GetRichBooster, 1) },
            { IngameCurrencyPurchase.HealthBooster, new Product(ConsumableType.HealthBooster, 1) },
            { IngameCurrencyPurchase.PainkillerBooster, new Product(ConsumableType.PainkillerBooster, 1) },
            { IngameCurrencyPurchase.ResurrectionBooster, new Product(ConsumableType.ResurrectionBooster, 1) },
            { IngameCurrencyPurchase.ScoreBooster, new Product(ConsumableType.ScoreBooster, 1) },
            { IngameCurrencyPurchase.Resurrection1, new Product(ConsumableType.Invalid, 1) },
            { IngameCurrencyPurchase.Resurrection2, new Product(ConsumableType.Invalid, 1) },
            { IngameCurrencyPurchase.Resurrection3, new Product(ConsumableType.Invalid, 1) },
            { IngameCurrencyPurchase.Resurrection4, new Product(ConsumableType.Invalid, 1) },
            { IngameCurrencyPurchase.Resurrection5, new Product(ConsumableType.Invalid, 1) }
        };
    }
}
