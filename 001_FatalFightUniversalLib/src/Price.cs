/*
 * Pairs a consumable type with an amount. The constructor takes the amount first, the reverse of
 * Product's constructor.
 */
using System;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class Price
    {
        public ConsumableType Type;

        public int Value;

        public Price(int price, ConsumableType type)
        {
            this.Value = price;
            this.Type = type;
        }
    }
}
