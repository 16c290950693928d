using System.Collections.Generic;
using UniversalLib.Messages;

namespace UniversalLib
{
	/// <summary>
	/// Storage for missions rewards.
	/// </summary>
	public struct LevelRewards
	{
		/// <summary>
		/// Rewards for level passing
		/// </summary>
		public List<string> CompleteLevelRewardsGUID;

		/// <summary>
		/// Rewards for the first time level passing.
		/// </summary>
		public ProgressMessage.ConsumableData[] FirstTimeRewards;

		/// <summary>
		/// Rewards for level mastering
		/// </summary>
		public ProgressMessage.ConsumableData[] MasteryRewards;
	}
}
