/*
 * Describes one day's reward in a weekly series of quest rewards: what kind, how many, on which
 * weekday, and which sprite to show.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace FatalFightUniversalLib
{
    /// <summary>
    /// Structure containing the data needed to create reward for consecutive winning quests.
    /// </summary>
    [Serializable]
    public struct WeeklyRewardData
    {
        /// <summary>
        /// When reward is created, which field in the reward prefab gets a text constructed from this field + special tag.
        /// </summary>
        public RewardsType Type;
        /// <summary>
        /// Number of rewards a player receives upon completing a quest for this day.
        /// </summary>
        public int Count;
        /// <summary>
        /// Day of awarding.
        /// </summary>
        public Days Day;
        /// <summary>
        /// Which sprite to display in a reward, subst'ed in sprite field of the reward prefab in the tournament.
        /// </summary>
        public string Sprite;

        /// <summary>
        /// Days of the week a reward may be awarded.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public enum Days
        {
            /// <summary>
            /// Invalid is 0, so a default-constructed struct has Day set to Invalid rather than any
            /// real weekday.
            /// </summary>
            Invalid = 0,
            /// <summary>
            /// Weekdays run 1 to 7 from Monday to Sunday, unlike System.DayOfWeek where Sunday is
            /// 0, so the two enums' values differ.
            /// </summary>
            Monday = 1,
            Tuesday = 2,
            Wednesday = 3,
            Thursday = 4,
            Friday = 5,
            Saturday = 6,
            Sunday = 7
        };
    }
}
