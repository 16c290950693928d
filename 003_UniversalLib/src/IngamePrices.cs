/*
 * Keeps price, product and platform-specific tables per platform in a static dictionary that is
 * loaded from text through an ISerializer, and exposes one table as Current. Load must run before
 * GetForPlatform or SetCurrent, because PlatformsPrices starts out null.
 */
using System.Collections.Generic;
using UniversalLib.Messages;

namespace UniversalLib
{
    public class IngamePrices
    {
        public static Dictionary<RpcMessage.Platform, IngamePrices> PlatformsPrices;
        public Dictionary<IngameCurrencyPurchase, Price> Prices;

        public Dictionary<IngameCurrencyPurchase, Product> Products;

        public Dictionary<string, PlatformSpecificData> PlatformSpecificDatas;

        public static IngamePrices Current { get; private set; }

        public static IngamePrices GetForPlatform(RpcMessage.Platform platform)
        {
            IngamePrices data;
            // Falls back to the Android table, then to an empty IngamePrices whose dictionaries
            // are null. Whichever is chosen is stored under the requested platform, so a fallback
            // shares the Android instance and appears in Save.
            if (!PlatformsPrices.TryGetValue(platform, out data))
                if (!PlatformsPrices.TryGetValue(RpcMessage.Platform.Android, out data))
                    data = new IngamePrices();

            PlatformsPrices[platform] = data;
            return data;
        }

        public static void SetCurrent(RpcMessage.Platform platform)
        {
            Current = GetForPlatform(platform);
        }

        public static string Save(ISerializer serializer)
        {
            return serializer.SerializeText(PlatformsPrices);
        }

        public static void Load(string json, ISerializer serializer)
        {
            PlatformsPrices = serializer.DeserializeText<Dictionary<RpcMessage.Platform, IngamePrices>>(json);
        }
    }
}
