/*
 * Carries leaderboard data keyed by arena: My holds one LeaderboardPlayerData per ArenaType, and
 * LeaderbordNearer holds a list of them per ArenaType. LeaderboardDataMessage controls its own
 * binary serialization through ISerializable. GetObjectData flattens both dictionaries into lists
 * of key/value pairs and writes only those lists. The matching constructor reads the lists back
 * and rebuilds the dictionaries from them. LeaderboardPlayerData is the per-player record stored
 * in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class LeaderboardDataMessage:ISerializable
    {
        /// <summary>
        /// Marked NonSerialized; on the ISerializable path its contents travel only through kvpMy.
        /// </summary>
        [NonSerialized]
        public Dictionary<ArenaType, LeaderboardPlayerData> My = new Dictionary<ArenaType, LeaderboardPlayerData>();
        /// <summary>
        /// Marked NonSerialized; on the ISerializable path its contents travel only through
        /// kvpLeaderbordNearer.
        /// </summary>
        [NonSerialized]
        public Dictionary<ArenaType, List<LeaderboardPlayerData>> LeaderbordNearer = new Dictionary<ArenaType, List<LeaderboardPlayerData>>();
        /// <summary>
        /// Backing lists for serialization. GetObjectData fills them from My and LeaderbordNearer
        /// before it writes them.
        /// </summary>
        List<KeyValuePair<ArenaType, LeaderboardPlayerData>> kvpMy = new List<KeyValuePair<ArenaType, LeaderboardPlayerData>>();
        List<KeyValuePair<ArenaType, List<LeaderboardPlayerData>>> kvpLeaderbordNearer = new List<KeyValuePair<ArenaType, List<LeaderboardPlayerData>>>();

        public LeaderboardDataMessage()
        {
        }
        
        /// <summary>
        /// Deserialization constructor paired with GetObjectData. The keys "kvpMy" and
        /// "kvpLeaderbordNearer" must match the ones written there, or GetValue throws
        /// SerializationException.
        /// </summary>
        public LeaderboardDataMessage(SerializationInfo info, StreamingContext context)
        {
            // this.kvpMy.GetType() works because field initializers run before this constructor
            // body. Without the initializer, the field would be null and the call would throw
            // NullReferenceException.
            kvpMy = (List<KeyValuePair<ArenaType, LeaderboardPlayerData>>)info.GetValue("kvpMy", this.kvpMy.GetType());
            kvpLeaderbordNearer = (List<KeyValuePair<ArenaType, List<LeaderboardPlayerData>>>)info.GetValue("kvpLeaderbordNearer", this.kvpLeaderbordNearer.GetType());
            My = new Dictionary<ArenaType, LeaderboardPlayerData>();
            LeaderbordNearer = new Dictionary<ArenaType, List<LeaderboardPlayerData>>();
            // Uses indexer assignment rather than Add, so if the stream holds the same ArenaType
            // twice, the last value wins instead of throwing.
            foreach (KeyValuePair<ArenaType, LeaderboardPlayerData> kvp in kvpMy)
                My[kvp.Key] = kvp.Value;
            // The stored values are the same List instances that were read, not copies, so
            // kvpLeaderbordNearer and LeaderbordNearer share them.
            foreach (KeyValuePair<ArenaType, List<LeaderboardPlayerData>> kvp in kvpLeaderbordNearer)
                LeaderbordNearer[kvp.Key] = kvp.Value;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Rebuilds the pair lists on every call, so they reflect the dictionaries at that
            // moment. The inner player lists of LeaderbordNearer are shared by reference, not
            // copied.
            kvpMy = My.ToList();
            kvpLeaderbordNearer = LeaderbordNearer.ToList();
            info.AddValue("kvpMy", this.kvpMy);
            info.AddValue("kvpLeaderbordNearer", this.kvpLeaderbordNearer);
        }
    }

    [Serializable]
    public class LeaderboardPlayerData
    {
        public string Name;
        public long Score;
        public int Position;
        public string PictureURL;
        /// <summary>
        /// Excluded from both binary and XML serialization, so Id comes back as 0 after any round
        /// trip.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public long Id;

        /// <summary>
        /// Parameterless constructor, so serializers can create an instance before filling its
        /// fields.
        /// </summary>
        public LeaderboardPlayerData()
        {
        }
    }
}
