/*
 * Links a subset of IngameCurrencyPurchase values to ProductType values, one entry per purchase,
 * so code holding a purchase can look up its matching ProductType. Purchases missing here have no
 * ProductType in this table; these include the boosters, the cosmetics and the later skills such
 * as SkillTreeOfLife.
 */
using System.Collections.Generic;

namespace FatalFightUniversalLib
{
    public static class IngamePurchaseToProductTypeMap
    {
        /// <summary>
        /// Most entries map to the ProductType of the same name; the one exception is GoldMedal,
        /// which maps to ProductType.LivePack4. The mapped skills are the twelve from SkillFrostRay
        /// to SkillEarthQuake, plus SkillSlot4 and SkillSlot5. A duplicate key in the initializer
        /// would throw while the type initializes. Reading a missing key with the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<IngameCurrencyPurchase, ProductType> Map = new Dictionary<IngameCurrencyPurchase, ProductType>()
        {
            { IngameCurrencyPurchase.RemoveAds, ProductType.RemoveAds },
            { IngameCurrencyPurchase.GoldPack1, ProductType.GoldPack1 },
            { IngameCurrencyPurchase.GoldPack2, ProductType.GoldPack2 },
            { IngameCurrencyPurchase.GoldPack3, ProductType.GoldPack3 },
            { IngameCurrencyPurchase.GoldPack4, ProductType.GoldPack4 },
            { IngameCurrencyPurchase.GoldPack5, ProductType.GoldPack5 },
            { IngameCurrencyPurchase.SilverPack1, ProductType.SilverPack1 },
            { IngameCurrencyPurchase.SilverPack2, ProductType.SilverPack2 },
            { IngameCurrencyPurchase.SilverPack3, ProductType.SilverPack3 },
            { IngameCurrencyPurchase.SilverPack4, ProductType.SilverPack4 },
            { IngameCurrencyPurchase.SilverPack5, ProductType.SilverPack5 },

            { IngameCurrencyPurchase.GoldMedal, ProductType.LivePack4 },
            { IngameCurrencyPurchase.SkillSlot4, ProductType.SkillSlot4 },
            { IngameCurrencyPurchase.SkillSlot5, ProductType.SkillSlot5 },
            { IngameCurrencyPurchase.SkillFrostRay, ProductType.SkillFrostRay },
            { IngameCurrencyPurchase.SkillHeavenlySword, ProductType.SkillHeavenlySword },
            { IngameCurrencyPurchase.SkillInternalReserves, ProductType.SkillInternalReserves },
            { IngameCurrencyPurchase.SkillKiStrikes, ProductType.SkillKiStrikes },
            { IngameCurrencyPurchase.SkillLesserDeflection, ProductType.SkillLesserDeflection },
            { IngameCurrencyPurchase.SkillRangedMastery, ProductType.SkillRangedMastery },
            { IngameCurrencyPurchase.SkillWeakness, ProductType.SkillWeakness },
            { IngameCurrencyPurchase.SkillWeaponMastery, ProductType.SkillWeaponMastery },
            { IngameCurrencyPurchase.SkillWingsOfThePhoenix, ProductType.SkillWingsOfThePhoenix },
            { IngameCurrencyPurchase.SkillWinterChill, ProductType.SkillWinterChill },
            { IngameCurrencyPurchase.SkillTornado, ProductType.SkillTornado },
            { IngameCurrencyPurchase.SkillEarthQuake, ProductType.SkillEarthQuake },
        };
    }
}
