/*
 * Byte-backed leaderboard kinds: AllTime 0, Daily 1, FriendAllTime 10.
 */
namespace UniversalLib
{
	public enum LeaderboardType : byte
	{
		AllTime,
		Daily,
		FriendAllTime = 10
	}
}
