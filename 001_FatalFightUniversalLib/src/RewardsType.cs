/*
 * Values are explicit and non-contiguous, for example ExtraStamina is 13 and Amulet 15, so
 * position does not give the value.
 */
using System.Diagnostics.CodeAnalysis;

namespace FatalFightUniversalLib
{
    /// <summary>
    /// When player fulfills a quest, he is granted an award. Here perks and their IDs are listed.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum RewardsType
    {
        RandomBooster = 0,
        Silver = 10,
        Gold = 11,
        Amulet = 15,
        ExtraStamina = 13
    }
}
