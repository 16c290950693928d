using System.Diagnostics.CodeAnalysis;
using FatalFightUniversalLib.Messages;

namespace FatalFightUniversalLib
{
    /// <summary>
    /// Describes the rewards given when the player receives 1 star playing a round with given ID.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public struct LevelRewards
    {
        /// <summary>
        /// Rewards given to a player receiving 1 star for this round for the first time.
        /// </summary>
        public ProgressMessage.ConsumableData[] FirstTimeRewards;

        /// <summary>
        /// Rewards given upon reaching 'Mastery' level for this round (obstacle has changed).
        /// </summary>
        public ProgressMessage.ConsumableData[] MasteryRewards;
    }
}
