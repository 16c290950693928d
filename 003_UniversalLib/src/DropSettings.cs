using System;

namespace UniversalLib
{
    /// <summary>
    /// Все шансы относительные, сумма не должна превышать 1
    /// </summary>
    [Serializable]
    public class DropSettings
    {
        /// <summary>
        /// Шанс выпадания мелочи (1 серебро)
        /// </summary>
        public float SingleSilverChance = 0.25f;
        /// <summary>
        /// Шанс выпадания 2 серебра
        /// </summary>
        public float DoubleSilverChance = 0.05f;
        /// <summary>
        /// Шанс выпадания 1 золота
        /// </summary>
        public float SingleGoldChance = 0.025f;
        /// <summary>
        /// Шанс выпадания 2 золота
        /// </summary>
        public float DoubleGoldChance = 0.005f;
        /// <summary>
        /// Шанс выпадания буста
        /// </summary>
        public float BoosterChance = 0.001f;
        /// <summary>
        /// Шанс выпадания стамины
        /// </summary>
        public float StaminaChance = 0.001f;
        /// <summary>
        /// Максимально возможное количество бустов на один эпизод.
        /// </summary>
        public int MaxBoosterDropCount = 3;
        /// <summary>
        /// Максимально возможное количество стамины на один эпизод.
        /// </summary>
        public int MaxStaminaDropCount = 1;
    }
}
