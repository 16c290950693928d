/*
 * Holds one player's saved progress: level results, consumable amounts, skills, purchases and
 * arena statistics. The dictionary and hash set are kept out of serialization and mirrored into
 * lists by the OnSerializing and OnDeserialized hooks, which the serializer calls around each save
 * and load. Consumable amounts live in a key-value list that can be XOR-masked in memory with a
 * random key, so every read and write must go through GetConsumable and SetConsumable for the mask
 * to apply. Selected skills are stored per character, and duplicates are removed on every save and
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MoreLinq;

namespace FatalFightUniversalLib
{
    [Serializable]
    public class PlayerProgressBase
    {
        public static readonly TimeSpan NewDayLocalTime = TimeSpan.FromHours(20);

        public bool InfinityLives;

        /// <summary>
        /// Время последнего обновления.
        /// </summary>
        public DateTime LastLiveUpdateTime;
        public DateTime LastStaminaUpdateTime;

        public int ExternalSkillSlots;

        public DateTime LastFacebookInviteTime;
        public List<string> InvitedFacebookFriendsIds = new List<string>();
		public List<string> OpenedSkills = new List<string>();
		public int[] BoosterUsagesCount = new int[0];
		/// <summary>
		/// Использование и хранение игровой валюты + награды за репост и оценку игры
		/// </summary>
		public CustomizationShopItems CustomizeationShopItems = new CustomizationShopItems();
        /// <summary>
        /// Stored as a list of pairs rather than a dictionary, so one statistic can appear more
        /// than once. This class does nothing to merge such duplicates.
        /// </summary>
        public List<KeyValuePair<ArenaStats, int>> ArenaStatistics = new List<KeyValuePair<ArenaStats, int>>();

        /// <summary>
        /// Сериализуемый словарь
        /// </summary>
        public List<KeyValuePair<string, LevelProgressData>> ProgressKeyValuePairs;

        /// <summary>
        /// Сериализуемый словарь
        /// </summary>
        public List<KeyValuePair<ConsumableType, int>> ConsumablesAmountKeyValuePairs = new List<KeyValuePair<ConsumableType, int>>();
        public List<SelectedSkill> SelectedSkills = new List<SelectedSkill>();

        /// <summary>
        /// Сериализуемый список
        /// </summary>
        public List<ProductType> RestoredProductsList;

        /// <summary>
        /// The live set of restored products. It is excluded from both binary and XML
        /// serialization; OnSerializing copies it into RestoredProductsList, and OnDeserialized
        /// rebuilds it from that list.
        /// </summary>
        [NonSerialized] [XmlIgnore] public HashSet<ProductType> RestoredProducts = new HashSet<ProductType>();
        /// <summary>
        /// Live level progress keyed by string. ToDictionary in OnDeserialized throws if the saved
        /// list repeats a key. If the saved list is null, this field keeps whatever the
        /// deserializer left in it, and Score reads that value.
        /// </summary>
        [NonSerialized] [XmlIgnore] public Dictionary<string, LevelProgressData> Progress = new Dictionary<string, LevelProgressData>();

        /// <summary>
        /// Not serialized, like EncryptionKey, so a loaded object treats its stored amounts as
        /// plain values. Calling TryDecryptConsumables before saving keeps the saved amounts
        /// readable.
        /// </summary>
        [NonSerialized]
        public bool IsConsumablesEncrypted;

        [NonSerialized]
        public int EncryptionKey;

        public bool GameRated;
        public const int GameRateGold = 25;

        /// <summary>
        /// SkillSlots is MinSkillSlots plus ExternalSkillSlots, and AddExternalSkillSlot caps the
        /// extras at MaxSkills minus MinSkillSlots, so the slot count ranges from 3 to 5.
        /// </summary>
        public const int MinSkillSlots = 3;
        public const int MaxSkills = 5;

        /// <summary>
        /// Each amount property below is a view over GetConsumable and SetConsumable, so it honours
        /// the XOR mask. SilverAmount and GloryAmount have only getters; those amounts change only
        /// through SetConsumable or AddConsumable.
        /// </summary>
        public int ExtraAmulets
        {
            get { return this.GetConsumable(ConsumableType.Amulet); }
            set { this.SetConsumable(ConsumableType.Amulet, value); }
        }

        public int LivesCount
        {
            get { return this.GetConsumable(ConsumableType.Live); }
            set { this.SetConsumable(ConsumableType.Live, value); }
        }

        public int StaminaAmount
        {
            get { return this.GetConsumable(ConsumableType.Stamina); }
            set { this.SetConsumable(ConsumableType.Stamina, value); }
        }

        public int GoldAmount
        {
            get { return this.GetConsumable(ConsumableType.Gold); }
            set { this.SetConsumable(ConsumableType.Gold, value); }
        }

        public int SilverAmount
        {
            get { return this.GetConsumable(ConsumableType.Silver); }
        }

        public int GloryAmount
        {
            get { return this.GetConsumable(ConsumableType.Glory); }
        }

        public int ExtraStaminaAmount
        {
            get { return this.GetConsumable(ConsumableType.ExtraStamina); }
            set { this.SetConsumable(ConsumableType.ExtraStamina, value); }
        }

        public int SkillSlots
        {
            get { return this.ExternalSkillSlots + MinSkillSlots; }
        }

        public int Score
        {
            // Adds up Score over every level in Progress. An empty dictionary gives 0.
            get { return this.Progress.Sum(kv => kv.Value.Score); }
        }

        /// <summary>
        /// Returns the live skill list for the current character, so edits to that list change
        /// saved state. Even a read stamps LastModificationTime with UtcNow, and it creates an
        /// empty entry when the character has none. Only the first matching entry is used, which is
        /// why FixSelectedSkills collapses duplicate entries.
        /// </summary>
        public List<string> SelectedSkillsModifiable
        {
            get
            {
                var currentChatacter = CustomizeationShopItems.CurrentChatacter;

                foreach (var kv in SelectedSkills)
                {
                    if (kv.Character == currentChatacter)
                    {
                        kv.LastModificationTime = DateTime.UtcNow;
                        return kv.SelectedSkills;
                    }
                }

                var lst = new List<string>();
                SelectedSkills.Add(new SelectedSkill {Character = currentChatacter, LastModificationTime = DateTime.UtcNow, SelectedSkills = lst});
                return lst;
            }
            // Replaces the list reference on the first entry for the current character, or appends
            // a new entry if there is none. The value is stored exactly as given, including null.
            set
            {
                var currentChatacter = CustomizeationShopItems.CurrentChatacter;

                foreach (var kv in SelectedSkills)
                {
                    if (kv.Character == currentChatacter)
                    {
                        kv.SelectedSkills = value;
                        kv.LastModificationTime = DateTime.UtcNow;
                        return;
                    }
                }
                SelectedSkills.Add(new SelectedSkill { Character = currentChatacter, LastModificationTime = DateTime.UtcNow, SelectedSkills = value });
            }
        }

        [System.Runtime.Serialization.OnSerializing]
		public void OnSerializing (System.Runtime.Serialization.StreamingContext context)
		{
            // Copies the live collections into their serializable lists before the serializer
            // reads the fields. Without this step, stale or null lists would be saved.
            this.ProgressKeyValuePairs = Progress.ToList();
            this.RestoredProductsList = RestoredProducts.ToList();
			this.CustomizeationShopItems.OnSerializing (context);
	        FixSelectedSkills();
		}

        [System.Runtime.Serialization.OnDeserialized]
		public void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
		    // A null list leaves the live dictionary as the deserializer left it.
		    if (this.ProgressKeyValuePairs != null)
		    {
		        Progress = this.ProgressKeyValuePairs.ToDictionary(kv => kv.Key, kv => kv.Value);		        
		    }

		    if (this.RestoredProductsList != null)
		    {
                RestoredProducts = new HashSet<ProductType>(this.RestoredProductsList);
		    }

            this.CustomizeationShopItems.OnDeserialized (context);
			FixSelectedSkills();
        }

	    public void FixSelectedSkills()
	    {
		    if (SelectedSkills != null)
		    {
			    // Keeps one entry per character, the one with the latest LastModificationTime. For
			    // example, two entries for the same character stamped earlier and later leave only
			    // the later one.
			    SelectedSkills = SelectedSkills.GroupBy(s => s.Character).Select(g => g.MaxBy(s => s.LastModificationTime)).ToList();

			    foreach (var p in SelectedSkills)
			    {
				    // Drops repeated skill names within each list. A null list in any entry makes
				    // Distinct throw ArgumentNullException.
				    p.SelectedSkills = p.SelectedSkills.Distinct().ToList();
			    }
		    }
	    }

	    /// <summary>
	    /// Finds the type by linear search. A missing type yields 0 in both modes: when masked, the
	    /// default is the key itself, and the key XOR the key is 0. Example: with key 7 and a
	    /// stored 12, the method returns 12 XOR 7, which is 11.
	    /// </summary>
	    public int GetConsumable(ConsumableType type)
        {
            int index = this.ConsumablesAmountKeyValuePairs.FindIndex(kv => kv.Key == type);
            int value = (index == -1) ? (IsConsumablesEncrypted ? this.EncryptionKey : 0) : this.ConsumablesAmountKeyValuePairs[index].Value;

            if (!IsConsumablesEncrypted)
            {
                return value;
            }
            return value ^ EncryptionKey;
        }

        public void SetConsumable(ConsumableType type, int count)
        {
            int index = this.ConsumablesAmountKeyValuePairs.FindIndex(kv => kv.Key == type);
            // A missing type first gets a placeholder pair, so the overwrite below can always use
            // an index. The placeholder is replaced immediately.
            if (index == -1)
            {
                index = ConsumablesAmountKeyValuePairs.Count;
                ConsumablesAmountKeyValuePairs.Add(new KeyValuePair<ConsumableType, int>(type, IsConsumablesEncrypted ? this.EncryptionKey : 0));
            }
            // Stores the masked value when encryption is on. For example, count 11 with key 7 is
            // stored as 12, which GetConsumable turns back into 11.
            ConsumablesAmountKeyValuePairs[index] = new KeyValuePair<ConsumableType, int>(type, IsConsumablesEncrypted ? (count ^ EncryptionKey) : count);
        }

        public void AddConsumable(ConsumableType type, int added)
        {
            // A read-modify-write through the mask. A negative added value lowers the amount, and
            // no lower bound is enforced.
            SetConsumable(type, GetConsumable(type) + added);
        }

        public void TryEncryptConsumables()
        {
            // Does nothing when the values are already masked, so a second call cannot mask them
            // again with a new key.
            if (!IsConsumablesEncrypted)
            {
                this.IsConsumablesEncrypted = true; // Encrypt
                // Random.Next returns a non-negative int below int.MaxValue. The key must be set
                // before the list is masked below, because the lambda reads this field.
                this.EncryptionKey = new Random().Next();
                // A null list is tolerated here, but GetConsumable and SetConsumable throw on a
                // null list.
                if (ConsumablesAmountKeyValuePairs != null)
                {
                    ConsumablesAmountKeyValuePairs = ConsumablesAmountKeyValuePairs
                        .Select(kv => new KeyValuePair<ConsumableType, int>(kv.Key, kv.Value ^ EncryptionKey)).ToList();
                }
            }
        }

        public void TryDecryptConsumables()
        {
            if (IsConsumablesEncrypted)
            {
                if (ConsumablesAmountKeyValuePairs != null)
                {
                    // XOR with the same key restores each plain value, and only then is the key
                    // cleared.
                    ConsumablesAmountKeyValuePairs = ConsumablesAmountKeyValuePairs
                        .Select(kv => new KeyValuePair<ConsumableType, int>(kv.Key, kv.Value ^ EncryptionKey)).ToList();
                }
                IsConsumablesEncrypted = false;
                EncryptionKey = 0;
            }
        }

        public void AddExternalSkillSlot()
        {
            // Caps the extras at 2: from 1 the count goes to 2, and from 2 it stays at 2, giving
            // at most 5 skill slots.
            ExternalSkillSlots = Math.Min(ExternalSkillSlots + 1, MaxSkills - MinSkillSlots);
        }
    }
}
