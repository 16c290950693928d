/*
 * Nested serializable records for progress reports: consumables earned per completed level,
 * consumables used with their time and ID, and purchases not yet synced together with their price
 * and product. The ToString overrides produce short log forms.
 */
using System;

namespace UniversalLib.Messages {
    [Serializable]
    public class ProgressMessage {
        [Serializable]
        public class ConsumableData {
            public ConsumableType Type;
            public int AddedAmount;

            public override string ToString() {
                return string.Format("{{ {0} {1} }}", AddedAmount, Type);
            }
        }

        [Serializable]
        public class LevelCompleteData {
            public DateTime CompleteTimeUtc;
            public ConsumableData[] ConsumablesEarned;

            public override string ToString() {
                return string.Format("{{ LevelCompleteData; Time {0} }}", CompleteTimeUtc);
            }
        }

        [Serializable]
        public class UsedConsumable {
            public DateTime UseTimeUtc;
            public ConsumableType Type;
            public string Guid;

            public override string ToString() {
                // A null Guid prints "null", and otherwise the first 8 characters are shown;
                // Substring throws if the Guid is shorter than 8.
                return string.Format("{{ {0}; Time {1}; ID {2} }}", Type, UseTimeUtc, Guid != null ? Guid.Substring(0, 8) : "null");
            }
        }

        /// <summary>
        /// A struct, so assigning or passing it copies every field, including the Price and Product
        /// references.
        /// </summary>
        [Serializable]
        public struct NonSyncedPurchase {
            public string Guid;
            public IngameCurrencyPurchase Type;

            public Price Price;
            public Product Product;

            public override string ToString() {
                return string.Format("{{ {0}; ID {1} }}", Type, Guid != null ? Guid.Substring(0, 8) : "null");
            }
        }
    }
}
