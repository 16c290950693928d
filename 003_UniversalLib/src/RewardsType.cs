/*
 * Reward kinds reuse ConsumableType values; RandomBooster takes Invalid's 0.
 */
namespace UniversalLib
{
	public enum RewardsType
	{
		RandomBooster = (int)ConsumableType.Invalid,
		Silver = (int)ConsumableType.Silver,
		Gold = (int)ConsumableType.Gold,
		Amulet = (int)ConsumableType.Amulet,
		ExtraStamina = (int)ConsumableType.ExtraStamina
	}
}
