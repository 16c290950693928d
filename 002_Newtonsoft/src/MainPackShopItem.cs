/*
 * Holds the data for a main pack offer: arrays of consumable, skill and customization entries,
 * level bounds and countdown values. Each entry type implements IOrdable and returns its order
 * field as its sorting key.
 */
using UnityEngine;
using FatalFight.Shop;
using UniversalLib;


public class MainPackShopItem : MainShopItem
{
    public PurchasedItemsEntry[] ConsumableItems;
    public SkillProfileEntry[] SkillsItems;
    public ShopItemEntry[] CustomizationItems;

    public int MinLevel;
    public int MaxLevel;

    public int CountdownSeconds;
    public int ExtraSeconds;

    [System.Serializable]
    public class PurchasedItemsEntry : IOrdable
    {
        public ItemType type;
        public int amount;
        public string spriteName;
        public string descriptionKey;
        public int order;

        /// <summary>
        /// Returns order unchanged; entries with equal values are not told apart here.
        /// </summary>
        public int GetSortingOrder()
        {
            return order;
        }
    }

    [System.Serializable]
    public class SkillProfileEntry : IOrdable
    {
        public SkillProfile skillItem;
        public int order;

        public int GetSortingOrder()
        {
            return order;
        }
    }

    [System.Serializable]
    public class ShopItemEntry : IOrdable
    {
        public ShopItem item;
        public int order;

        public int GetSortingOrder()
        {
            return order;
        }
    }

    /// <summary>
    /// Gives the three entry types one sorting key, so lists of different entry types can be
    /// ordered the same way.
    /// </summary>
    public interface IOrdable
    {
        int GetSortingOrder();
    }
}
