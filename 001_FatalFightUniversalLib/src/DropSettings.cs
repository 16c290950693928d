/*
 * Holds per-drop probabilities, ranging by default from 0.25 for single silver down to 0.001, plus
 * caps on booster and stamina drops.
 */
using System;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class DropSettings
    {
        public float SingleSilverChance = 0.25f;
        public float DoubleSilverChance = 0.05f;
        public float SingleGoldChance = 0.025f;
        public float DoubleGoldChance = 0.005f;
        public float BoosterChance = 0.001f;
        public float StaminaChance = 0.001f;
        public int MaxBoosterDropCount = 3;
        public int MaxStaminaDropCount = 1;
    }
}
