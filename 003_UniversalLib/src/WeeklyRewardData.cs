/*
 * One weekly reward entry; Days puts Invalid at 0, so Monday is 1 and Sunday 7.
 */
using System;

namespace UniversalLib
{
	[Serializable]
	public struct WeeklyRewardData
	{
		public enum Days
		{
			Invalid,
			Monday,
			Tuesday,
			Wednesday,
			Thursday,
			Friday,
			Saturday,
			Sunday,
		}

		public RewardsType Type;
		public int Count;
		public Days Day;
		public string Sprite;
	}
}
