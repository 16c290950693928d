/*
 * Stores one level's saved progress: its name, its score and two reward flags. Two properties
 * classify the level by case-insensitive substrings of LevelName. ParseNodeLegacy builds an
 * instance from a LevelProgress XML element and returns null when the element does not fit.
 */
using System;
using System.Linq;
using System.Xml;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class LevelProgressData
    {
        public string LevelName;
        public int Score;
        public bool FirstTimeRewardGiven;
        public bool MasteryRewardGiven;

        public LevelProgressData()
        {
        }

        /// <summary>
        /// Assigns all four fields as given; nothing is checked or normalized.
        /// </summary>
        public LevelProgressData(string levelName, int score, bool firstTimeRewardGiven, bool masteryRewardGiven)
        {
            LevelName = levelName;
            Score = score;
            FirstTimeRewardGiven = firstTimeRewardGiven;
            MasteryRewardGiven = masteryRewardGiven;
        }

        public bool IsBossLevel
        {
            get
            {
                // Substring match after lowercasing. "World2_Level_10" counts as a boss level, and
                // so does any name containing "_level_10" as part of a longer run, such as
                // "_level_100". A null LevelName throws NullReferenceException.
                return (LevelName.ToLower().Contains("_level_10"));
            }
        }

        public bool IsPlayableCampaignLevel
        {
            get
            {
                // A name is playable unless it contains "tutorial" or "gate" in any case.
                // "Tutorial_1" and "Gate_A" give false, and "World1_Level_3" gives true.
                return !LevelName.ToLower().Contains("tutorial") && !LevelName.ToLower().Contains("gate");
            }
        }

        public static LevelProgressData ParseNodeLegacy(XmlNode node)
        {
            // Returns null rather than throwing for a null node, a node without attributes, or an
            // element not named LevelProgress.
            if (node == null || node.Attributes == null || node.Name != "LevelProgress")
                return null;
            var levelNameAttr = node.Attributes["LevelName"];
            var scoreAttr = node.Attributes["Score"];
            var syncAttr = node.Attributes["IsSynchronized"];
            // A missing LevelName or Score attribute also yields null; IsSynchronized may be
            // absent.
            if (levelNameAttr == null || scoreAttr == null)
                return null;
            string levelName = levelNameAttr.Value;
            // int.Parse throws FormatException on non-numeric text and OverflowException outside
            // the int range. Unlike the missing-attribute cases, these do not return null.
            int score = int.Parse(scoreAttr.Value);
            bool synchronized = false;
            if (syncAttr != null)
                bool.TryParse(syncAttr.Value, out synchronized);
            // The result always has both reward flags set to false, whatever the XML held.
            return new LevelProgressData(levelName, score, false, false);
        }
    }
}
