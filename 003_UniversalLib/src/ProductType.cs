/*
 * Lists purchasable products by implicit position, so None is 0 and each member is one more than
 * the last, and inserting a member renumbers everything after it. The packs interleave: GoldPack1
 * is 30, SilverPack1 31, GoldPack2 32.
 */
using System;

namespace UniversalLib
{
	[Serializable]
	public enum ProductType
	{
		None,
		LivePack1,
		LivePack2,
		LivePack3,
		PassTheGate,
		SkillSlot4,
		SkillSlot5,
		Gate1,
		Gate2,
		Gate3,
		Gate4,
		LivePack4,
		Donate1,
		Donate2,
		Donate3,
		Donate4,
		Donate5,
		SkillFrostRay,
		SkillHeavenlySword,
		SkillInternalReserves,
		SkillKiStrikes,
		SkillLesserDeflection,
		SkillRangedMastery,
		SkillWeakness,
		SkillWeaponMastery,
		SkillWingsOfThePhoenix,
		SkillWinterChill,
		SkillTornado,
		SkillEarthQuake,
		RemoveAds,

		GoldPack1,
		SilverPack1,
		GoldPack2,
		GoldPack3,
		GoldPack4,
		GoldPack5,
		SilverPack2,
		SilverPack3,
		SilverPack4,
		SilverPack5
	}
}
