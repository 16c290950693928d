/*
 * An amount in one currency; the int constructor takes the value first, then a type that it casts
 * to ConsumableType.
 */
using System;

namespace UniversalLib
{
	[Serializable]
	public class Price
	{
		public ConsumableType Type;
		public int Value;

		public Price()
		{
		}

		public Price(int price, int type):this(price, (ConsumableType)type) 
		{
		}

		public Price(int price, ConsumableType type)
		{
			Value = price;
			Type = type;
		}
	}
}
