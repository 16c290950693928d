/*
 * Tracks the shop items the player owns and, for each character, the item equipped in each
 * ItemType slot. The live state is in the [XmlIgnore] dictionaries. OnSerializing must be called
 * before saving, to copy them into the list fields, and OnDeserialized after loading, to rebuild
 * them. When no per-character data was saved, the flat EquipedItems map becomes the Monk's slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace UniversalLib
{
    [Serializable]
    public class CustomizationShopItems
    {
        [XmlIgnore]
        public Dictionary<ItemType, IngameCurrencyPurchase> EquipedItems = new Dictionary<ItemType, IngameCurrencyPurchase>();
        /// <summary>
        /// Starts with an empty Monk entry so GetItem and SetItem work on a new instance.
        /// </summary>
        [XmlIgnore]
        public Dictionary<IngameCurrencyPurchase, Dictionary<ItemType, IngameCurrencyPurchase>> EquipedCharacterItems = new Dictionary<IngameCurrencyPurchase, Dictionary<ItemType, IngameCurrencyPurchase>> { { IngameCurrencyPurchase.Monk, new Dictionary<ItemType, IngameCurrencyPurchase>() } };
        /// <summary>
        /// Slot lookups index EquipedCharacterItems by this value, so it needs an entry there;
        /// SetItem and RemoveItem create one when they change it.
        /// </summary>
        public IngameCurrencyPurchase CurrentChatacter = IngameCurrencyPurchase.Monk;
        public List<KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>> EquipedCharacterItemsKeyValuePairs = new List<KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>>();
        public List<KeyValuePair<ItemType, IngameCurrencyPurchase>> EquipedItemsKeyValuePairs = new List<KeyValuePair<ItemType, IngameCurrencyPurchase>>();
        public List<IngameCurrencyPurchase> PurchasedItems = new List<IngameCurrencyPurchase>();

        public IngameCurrencyPurchase? GetItem(ItemType type)
        {
            // The Character slot returns the current character itself, not a lookup in a slot map.
            if (type == ItemType.Character)
            {
                return CurrentChatacter;
            }
            
            IngameCurrencyPurchase result;

            // Returns null for an empty slot, but the indexer throws KeyNotFoundException if the
            // current character has no map.
            if (EquipedCharacterItems[CurrentChatacter].TryGetValue(type, out result))
            {
                return result;
            }

            return null;
        }

        public void SetItem(ItemType type, IngameCurrencyPurchase item)
        {
            if (type == ItemType.Character)
            {
                // Switching characters creates an empty slot map only the first time and keeps
                // every other character's equipment.
                CurrentChatacter = item;
                if(!EquipedCharacterItems.ContainsKey(CurrentChatacter))
                    EquipedCharacterItems[CurrentChatacter] = new Dictionary<ItemType, IngameCurrencyPurchase>();
            }
            else
            {
                // Items of any other type go into the current character's own map.
                EquipedCharacterItems[CurrentChatacter][type] = item;
            }
        }

        public void RemoveItem(ItemType type)
        {
            if (type == ItemType.Character)
            {
                // Removing the character falls back to the Monk rather than leaving no character.
                CurrentChatacter = IngameCurrencyPurchase.Monk;
                if(!EquipedCharacterItems.ContainsKey(CurrentChatacter))
                    EquipedCharacterItems[CurrentChatacter] = new Dictionary<ItemType, IngameCurrencyPurchase>();
            }
            else
            {
                EquipedCharacterItems[CurrentChatacter].Remove(type);
            }
        }

        public void OnSerializing()
        {
            // If per-character data exists, only that list is rebuilt and
            // EquipedItemsKeyValuePairs keeps its old contents; otherwise the flat map is copied.
            if (EquipedCharacterItems.Count != 0)
            {
                EquipedCharacterItemsKeyValuePairs = new List<KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>>();
                foreach (var keyValuePair in EquipedCharacterItems)
                {
                    var toAdd = keyValuePair.Value.ToList();
                    EquipedCharacterItemsKeyValuePairs.Add(new KeyValuePair<IngameCurrencyPurchase, List<KeyValuePair<ItemType, IngameCurrencyPurchase>>>(keyValuePair.Key, toAdd));

                }
            }
            else
            {
                EquipedItemsKeyValuePairs = EquipedItems.ToList();
            }
        }

        public void OnDeserialized()
        {
            if (EquipedItemsKeyValuePairs != null)
            {
                EquipedItems = EquipedItemsKeyValuePairs.ToDictionary(kv => kv.Key, kv => kv.Value);
            }
            // Rebuilt from scratch, which drops the Monk entry added by the field initializer.
            EquipedCharacterItems = new Dictionary<IngameCurrencyPurchase, Dictionary<ItemType, IngameCurrencyPurchase>>();
            if (EquipedCharacterItemsKeyValuePairs.Count != 0)
                foreach (var keyValuePair in EquipedCharacterItemsKeyValuePairs)
                {
                    var toAdd = keyValuePair.Value.ToDictionary(kv => kv.Key, kv => kv.Value);
                    // ToDictionary and Add both throw ArgumentException on duplicate keys in the
                    // loaded lists.
                    EquipedCharacterItems.Add(keyValuePair.Key, toAdd);
                }
            else
            {
                // The Monk gets the EquipedItems instance itself, not a copy, so later changes to
                // the Monk's slots also appear in EquipedItems.
                EquipedCharacterItems.Add(IngameCurrencyPurchase.Monk,EquipedItems);
            }
        }

    }
}
