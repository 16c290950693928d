/*
 * Quest difficulty levels, and a quest reward that carries both a RewardsType and a
 * ConsumableType.
 */
using System;

namespace UniversalLib
{
	public enum QuestDifficulty
	{
		Easy,
		Medium,
		Hard
	}
	
	[Serializable]
	public struct QuestReward
	{
		public bool Enabled;
		public QuestDifficulty Difficulty;
		public RewardsType Type;
		public ConsumableType TypeConsumable;
		public string SpriteName;
		public int Count;
	}
}
