/*
 * Tracks purchased items and the items equipped per character, with one character current at a
 * time. GetItem, SetItem and RemoveItem act on the current character's dictionary, and SetItem and
 * RemoveItem ensure that character has an entry. The dictionaries are not serialized directly.
 * OnSerializing flattens them into key/value lists and OnDeserialized rebuilds them. When no
 * per-character list arrives, the flat EquipedItems become the Monk's equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class CustomizationShopItems
    {
        [NonSerialized]
        [XmlIgnore]
        public Dictionary<ItemType, IngameCurrencyPurchase> EquipedItems = new Dictionary<ItemType, IngameCurrencyPurchase>();

        /// <summary>
        /// The constructor seeds a Monk entry so GetItem, which indexes directly, works for the
        /// default character.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public Dictionary<IngameCurrencyPurchase, Dictionary<ItemType, IngameCurrencyPurchase>> EquipedCharacterItems = new Dictionary<IngameCurrencyPurchase, Dictionary<ItemType, IngameCurrencyPurchase>> { { IngameCurrencyPurchase.Monk, new Dictionary<ItemType, IngameCurrencyPurchase>() } };

        public IngameCurrencyPurchase CurrentChatacter = IngameCurrencyPurchase.Monk;

        public List<KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>> EquipedCharacterItemsKeyValuePairs = new List<KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>>();
        public List<KeyValuePair<ItemType, IngameCurrencyPurchase>> EquipedItemsKeyValuePairs = new List<KeyValuePair<ItemType, IngameCurrencyPurchase>>();

        public List<IngameCurrencyPurchase> PurchasedItems = new List<IngameCurrencyPurchase>();

        public CustomizationShopItems() { }

        public IngameCurrencyPurchase? GetItem(ItemType type)
        {
            // The character slot is not stored per character; it is the current-character
            // selection itself.
            if (type == ItemType.Character) return CurrentChatacter;
            if (EquipedCharacterItems[CurrentChatacter].TryGetValue(type, out var item))
                return item;
            return null;
        }

        public void SetItem(ItemType type, IngameCurrencyPurchase item)
        {
            if (type == ItemType.Character) 
            {
                // Switching character keeps other characters' equipment and creates an empty set
                // the first time a character is chosen.
                CurrentChatacter = item;
                if (!EquipedCharacterItems.ContainsKey(CurrentChatacter)) EquipedCharacterItems[CurrentChatacter] = new Dictionary<ItemType, IngameCurrencyPurchase>();
            }
            else
                EquipedCharacterItems[CurrentChatacter][type] = item;
        }

        public void RemoveItem(ItemType type)
        {
            if (type == ItemType.Character) 
            {
                // Removing the character resets to Monk rather than leaving no character selected.
                CurrentChatacter = IngameCurrencyPurchase.Monk;
                if (!EquipedCharacterItems.ContainsKey(CurrentChatacter)) EquipedCharacterItems[CurrentChatacter] = new Dictionary<ItemType, IngameCurrencyPurchase>();
            }
            else 
                EquipedCharacterItems[CurrentChatacter].Remove(type);
        }

        [OnSerializing]
        public void OnSerializing(StreamingContext context)
        {
            // With per-character data present, only that list is rebuilt and
            // EquipedItemsKeyValuePairs keeps what it held; otherwise the flat EquipedItems are
            // written instead.
            if (EquipedCharacterItems.Count != 0)
            {
                EquipedCharacterItemsKeyValuePairs = new List<KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>>();
                foreach (var characterEquippedItems in EquipedCharacterItems)
                {
                    var entries = characterEquippedItems.Value.ToList();
                    EquipedCharacterItemsKeyValuePairs.Add(new KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>(characterEquippedItems.Key, entries));
                }
            }
            else
                EquipedItemsKeyValuePairs = EquipedItems.ToList();
        }

        [OnDeserialized]
        public void OnDeserialized(StreamingContext context)
        {
            // EquipedItems is rebuilt before the branch below, because that branch can hand it to
            // Monk.
            if (EquipedItemsKeyValuePairs != null)
                EquipedItems = EquipedItemsKeyValuePairs.ToDictionary(kv => kv.Key, kv => kv.Value);
            EquipedCharacterItems = new Dictionary<IngameCurrencyPurchase, Dictionary<ItemType, IngameCurrencyPurchase>>();
            if (EquipedCharacterItemsKeyValuePairs.Count != 0)
            {
                foreach (var characterEquippedItems in EquipedCharacterItemsKeyValuePairs)
                {
                    var entries = characterEquippedItems.Value.ToDictionary(kv => kv.Key, kv => kv.Value);
                    EquipedCharacterItems.Add(characterEquippedItems.Key, entries);
                }
            }
            else
                EquipedCharacterItems.Add(IngameCurrencyPurchase.Monk, EquipedItems);
        }
    }
}
