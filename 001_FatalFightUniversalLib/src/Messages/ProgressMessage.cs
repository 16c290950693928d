/*
 * Bundles a client's progress for one sync. It holds achievement XML, a PlayerProgress snapshot,
 * the current UTC and local times, and records of completed levels, used consumables and purchases
 * not yet synced. Each NonSyncedPurchase keeps its Price and Product next to the purchase type, in
 * the same shape as the pairs in IngamePrices.
 */
using System;

namespace FatalFightUniversalLib.Messages
{
    [Serializable]
    public class ProgressMessage
    {
        [Serializable]
        public class ConsumableData
        {
            public ConsumableType Type;
            public int AddedAmount;
        }

        [Serializable]
        public class LevelCompleteData
        {
            public DateTime CompleteTimeUtc;
            public ConsumableData[] ConsumablesEarned;
        }

        [Serializable]
        public class UsedConsumable
        {
            public DateTime UseTimeUtc;
            public ConsumableType Type;
            public string Guid;
        }

        [Serializable]
        public struct NonSyncedPurchase
        {
            public string Guid;
            public IngameCurrencyPurchase Type;
            public Price Price;
            public Product Product;
        }

        public string AchievementXmlData;
        public PlayerProgress PlayerProgressData;
        public DateTime CurrentTimeUtc;
        public DateTime CurrentLocalTime;

        /// <summary>
        /// The three arrays start empty rather than null, so code can loop over them without a null
        /// check unless something assigns null.
        /// </summary>
        public LevelCompleteData[] LevelCompleteDatas = new LevelCompleteData[0];
        public UsedConsumable[] UsedConsumables = new UsedConsumable[0];
        public NonSyncedPurchase[] NonSyncedPurchases = new NonSyncedPurchase[0];
    }
}
