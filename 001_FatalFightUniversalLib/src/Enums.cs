/*
 * Declares two integer-backed enums: ItemType, whose members carry explicit values in two ranges
 * (0 to 15 and 100 to 107), and ProductType, whose values follow declaration order.
 */
namespace FatalFightUniversalLib
{
    public enum ItemType
    {
        Other = 0,
        Health = 1,
        Gold = 11,
        Silver = 10,
        Stamina = 2,
        Real = 14,

        AdrenalineBooster = 9,
        DeathStrikeBooster = 7,
        GetRichBooster = 5,
        HealthBooster = 3,
        PainkillerBooster = 6,
        ResurrectionBooster = 8,
        ScoreBooster = 4,
        Amulet = 15,
        ExtraStamina = 13,

        /// <summary>
        /// Each ItemType value is explicit, so source order does not matter, but a new member must
        /// not reuse a number.
        /// </summary>
        Character = 100,
        Hat = 101,
        Shirt = 102,
        Accessory = 103,
        Pet = 104,
        Stance = 105,
        Skill = 106,

        RemoveAds = 107,
    }

    [System.Serializable]
    public enum ProductType
    {
        None = 0,               //0
        LivePack1,              //1
        LivePack2,              //2
        LivePack3,              //3
        PassTheGate,            //4
        SkillSlot4,             //5
        SkillSlot5,             //6
        /// <summary>
        /// Gate1 takes 7, one past SkillSlot5; inserting or moving any member shifts every later
        /// value, including stored ones.
        /// </summary>
        Gate1,
        Gate2,
        Gate3,
        Gate4,
        LivePack4,
        Donate1,
        Donate2,
        Donate3,
        Donate4,
        Donate5,
        SkillFrostRay,
        SkillHeavenlySword,
        SkillInternalReserves,
        SkillKiStrikes,
        SkillLesserDeflection,
        SkillRangedMastery,
        SkillWeakness,
        SkillWeaponMastery,
        SkillWingsOfThePhoenix,
        SkillWinterChill,
        SkillTornado,
        SkillEarthQuake,
        /// <summary>
        /// RemoveAds is 29 here but 107 in ItemType, so the two enums cannot be cast to each other
        /// by value.
        /// </summary>
        RemoveAds,
        GoldPack1,
        SilverPack1,
        GoldPack2,
        GoldPack3,
        GoldPack4,
        GoldPack5,
        SilverPack2,
        SilverPack3,
        SilverPack4,
        SilverPack5,
    }
}
