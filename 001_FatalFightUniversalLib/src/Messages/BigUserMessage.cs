/*
 * Extends UserMessage's name and avatar with selected and opened skill names and an array of
 * booster usage counts.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [AmfMessage]
    [Serializable]
    public class BigUserMessage : UserMessage
    {
        public string[] SelectedSkills { get; set; }
        public string[] OpenedSkills { get; set; }
        public int[] BoosterUsagesCount { get; set; }
    }
}
