/*
 * Arena kinds stored in a single byte, with explicit values 0, 1 and 10.
 */
namespace FatalFightUniversalLib {
    public enum ArenaType : byte {
        AllTime = 0,
        Daily = 1,
        FriendAllTime = 10,
    }
}
