/*
 * A per-level record of score and reward flags, with level categories worked out from the level
 * name by case-insensitive substring checks.
 */
using System;
using System.Linq;

namespace UniversalLib
{
    /// <summary>
    /// Класс для хранения инфы о результате пользователя на уровне, факте получении награды и т.д.
    /// </summary>
    [Serializable]
    public class LevelProgressData
    {
        public string LevelName;
        public int Score;
        public bool FirstTimeRewardGiven;
        public bool MasteryRewardGiven;

        /// <summary>
        /// Leaves LevelName null, and both properties throw on a null name, so the name must be set
        /// before they are read.
        /// </summary>
        public LevelProgressData()
        {

        }

        public LevelProgressData(string levelName, int score,
            bool firstTimeRewardGiven, bool masteryRewardGiven)
        {
            LevelName = levelName;
            Score = score;
            FirstTimeRewardGiven = firstTimeRewardGiven;
            MasteryRewardGiven = masteryRewardGiven;
        }

        public bool IsBossLevel
        {
            // "World1_Level_10" counts as a boss level, and so does any name containing
            // "_level_100", because this is a substring test.
            get { return LevelName.ToLower().Contains("_level_10"); }
        }

        public bool IsPlayableCampaignLevel
        {
            get
            {
                // True unless "tutorial" or "gate" appears anywhere in the name, so "Gateway_1" is
                // excluded too.
                return !LevelName.ToLower().Contains("tutorial") &&
                       !LevelName.ToLower().Contains("gate");
            }
        }
    }
}
