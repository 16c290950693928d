/*
 * Kinds of countable player resources. PlayerProgressBase keys its consumable amounts by these
 * values, and Price and Product each pair one of them with a number.
 */
using System;

namespace FatalFightUniversalLib
{
    /// <summary>
    /// Members take implicit values counted from zero, so inserting a member shifts the number of
    /// every member after it.
    /// </summary>
    [Serializable]
    public enum ConsumableType
    {
        Invalid,

        Live,
        Stamina,

        HealthBooster,
        ScoreBooster,
        GetRichBooster,
        PainkillerBooster,
        DeathStrikeBooster,
        ResurrectionBooster,
        AdrenalineBooster,

        Silver,
        Gold,
        Glory,
        ExtraStamina,

        Real,

        Amulet,
    }
}
