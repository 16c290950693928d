/*
 * A consumable type with a count that defaults to 1; unlike Price, its constructors take the type
 * first.
 */
using System;

namespace UniversalLib
{
	[Serializable]
	public class Product
	{
		public ConsumableType Type;
		public int Value;

		public Product()
		{
		}

		public Product(int type, int count):this((ConsumableType)type, count) 
		{
		}

		public Product(ConsumableType type, int count = 1)
		{
			Value = count;
			Type = type;
		}
	}
}
