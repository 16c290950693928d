/*
 * Enumerates the things a player holds an amount of, with values taken from ItemType so an int
 * cast maps between the two enums. Glory has no ItemType member and is fixed at 12, the gap
 * between Gold at 11 and ExtraStamina at 13.
 */
using System;

namespace UniversalLib
{
	[Serializable]
	public enum ConsumableType
	{
		Invalid = (int)ItemType.Other,
		Live = (int)ItemType.Health,
		Stamina = (int)ItemType.Stamina,
		HealthBooster = (int)ItemType.HealthBooster,
		ScoreBooster = (int)ItemType.ScoreBooster,
		GetRichBooster = (int)ItemType.GetRichBooster,
		PainkillerBooster = (int)ItemType.PainkillerBooster,
		DeathStrikeBooster = (int)ItemType.DeathStrikeBooster,
		ResurrectionBooster = (int)ItemType.ResurrectionBooster,
		AdrenalineBooster = (int)ItemType.AdrenalineBooster,
		Silver = (int)ItemType.Silver,
		Gold = (int)ItemType.Gold,
		Glory = 12,
		ExtraStamina = (int)ItemType.ExtraStamina,
		Real = (int)ItemType.Real,
		Amulet = (int)ItemType.Amulet,
		Star = (int)ItemType.Star
	}
}
