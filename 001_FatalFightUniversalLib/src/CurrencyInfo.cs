/*
 * Holds an amount tagged with a currency kind and supports arithmetic on it. Addition needs both
 * operands to share a Type and throws ArgumentException otherwise, while scaling by a float keeps
 * the Type. Every operator builds its result through the constructor, so GUID is always null in
 * results even when the inputs carried one.
 */
using System;

namespace FatalFightUniversalLib
{
    [Serializable]
    public struct CurrencyInfo
    {
        public enum Currency { Silver, DoubleSilver, Gold, Booster, Amulet, Stamina }
        /// <summary>
        /// В настройках используется GUID. Т.е. у совершенно разных предметов в ресурсах может
        /// быть одинаковое значение этого параметра
        /// </summary>
        public string GUID;
        public float Value;
        public Currency Type;
        public CurrencyInfo(float value, Currency type)
        {
            Value = value;
            Type = type;
            GUID = null;
        }
        public static CurrencyInfo operator +(CurrencyInfo c1, CurrencyInfo c2)
        {
            // Mixing kinds, such as Silver plus Gold, throws instead of summing; 2 Silver + 3
            // Silver gives 5 Silver.
            ThrowIfTypesNotMatch(c1, c2);
            return new CurrencyInfo(c1.Value + c2.Value, c1.Type);
        }
        public static CurrencyInfo operator *(float c1, CurrencyInfo c2)
        {
            return new CurrencyInfo(c1 * c2.Value, c2.Type);
        }
        public static CurrencyInfo operator *(CurrencyInfo c1, float c2)
        {
            return new CurrencyInfo(c2 * c1.Value, c1.Type);
        }
        private static void ThrowIfTypesNotMatch(CurrencyInfo c1, CurrencyInfo c2)
        {
            if (c1.Type != c2.Type)
            {
                throw new ArgumentException(c1.Type + " not equals to " + c2.Type);
            }
        }
    }
}
