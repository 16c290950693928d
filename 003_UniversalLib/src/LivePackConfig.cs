/*
 * Life counts for the three live packs on Android and iOS.
 */
namespace UniversalLib
{
	public static class LivePackConfig
	{
		public const int AndroidPack1 = 1, AndroidPack2 = 6, AndroidPack3 = 15;
		public const int IOSPack1 = 1, IOSPack2 = 13, IOSPack3 = 15;
	}
}
