/*
 * Kinds of per-arena statistics, stored as pairs in ArenaStatistics.
 */
namespace UniversalLib
{
	public enum ArenaStats
	{
		Time,
		MaxMultiplier,
		Kills,
		WeaponKills,
		CriticalKills,
		SubbossKills,
		PropDestroyed,
		SkillsUsed,
		CombosUsed,
	}
}
