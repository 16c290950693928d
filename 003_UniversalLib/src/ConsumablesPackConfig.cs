/*
 * Fixed amounts for the first gold, silver and stamina pack: 100, 10000 and 10.
 */
namespace UniversalLib
{
	public static class ConsumablesPackConfig
	{
		public const int GoldPack1 = 100;
		public const int SilverPack1 = 10000;
		public const int StaminaPack1 = 10;
	}
}
