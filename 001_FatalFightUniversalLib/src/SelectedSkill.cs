/*
 * Holds one character's chosen skill names and the time they were last touched. PlayerProgressBase
 * keeps the newest entry per character.
 */
using System;
using System.Collections.Generic;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class SelectedSkill
    {
        public IngameCurrencyPurchase Character;
        public DateTime LastModificationTime;
        public List<string> SelectedSkills;
    }
}
