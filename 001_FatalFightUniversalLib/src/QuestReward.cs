/*
 * Defines quest difficulty levels and a serializable reward entry pairing a reward kind, count and
 * sprite with an on/off flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace FatalFightUniversalLib
{
    public enum QuestDifficulty
    {
        Easy,
        Medium,
        Hard
    }

    /// <summary>
    /// Описание его получения
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "ConvertToConstant.Local")]
    [SuppressMessage("ReSharper", "FieldCanBeMadeReadOnly.Global")]
    [SuppressMessage("ReSharper", "FieldCanBeMadeReadOnly.Local")]
    [System.Serializable]
    public struct QuestReward
    {
        public bool Enabled;
        public QuestDifficulty Difficulty;
        public RewardsType Type;
        /// <summary>
        /// Binary serialization skips TypeConsumable, so after a round trip it holds its default
        /// value.
        /// </summary>
        [System.NonSerialized]
        public ConsumableType TypeConsumable;
        public string SpriteName;
        public int Count;
    }
}
