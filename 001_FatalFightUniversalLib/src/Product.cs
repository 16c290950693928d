/*
 * Pairs a consumable type with a count that defaults to 1. The constructor takes the type first,
 * unlike Price's constructor.
 */
using System;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class Product
    {
        public ConsumableType Type;
        public int Value;

        public Product(ConsumableType type, int count = 1)
        {
            this.Value = count;
            this.Type = type;
        }
    }
}
