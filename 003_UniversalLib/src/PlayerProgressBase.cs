/*
 * Holds a player's saved state: consumable amounts, level progress, skill choices per character,
 * purchases and statistics. Consumables live in a list of type–amount pairs that GetConsumable and
 * SetConsumable search linearly, and every named amount property goes through those two methods.
 * TryEncryptConsumables can XOR-mask the amounts in memory with a random key, and
 * TryDecryptConsumables removes the mask. The dictionary and set that serialization ignores are
 * copied into lists by OnSerializing and rebuilt from them by OnDeserialized, so those two calls
 * must bracket every save and load.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalLib;
using System.Linq;
using MoreLinq;

namespace UniversalLib
{
	[Serializable]
	public class PlayerProgressBase
	{
		public const int GameRateGold = 25;

		#region Statistics

		public List<string> InvitedFacebookFriendsIds = new List<string> ();
		public List<string> OpenedSkills = new List<string> ();
		public int[] BoosterUsagesCount = new int[0];
		public CustomizationShopItems CustomizeationShopItems = new CustomizationShopItems ();
		public List<KeyValuePair<ArenaStats, int>> ArenaStatistics = new List<KeyValuePair<ArenaStats, int>> ();

		#endregion

		public List<KeyValuePair<ConsumableType, int>> ConsumablesAmountKeyValuePairs = new List<KeyValuePair<ConsumableType, int>> ();

		/// <summary>
		/// Ignored by both serializers; OnSerializing copies it into RestoredProductsList and
		/// OnDeserialized rebuilds it from that list.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		public HashSet<ProductType> RestoredProducts = new HashSet<ProductType> ();

		public List<SelectedSkill> SelectedSkills = new List<SelectedSkill> ();

		public bool InfinityLives = false;

		public DateTime LastLiveUpdateTime;
		public DateTime LastStaminaUpdateTime;

		/// <summary>
		/// Each amount property reads and writes one ConsumableType entry through GetConsumable and
		/// SetConsumable, so it works whether or not the amounts are masked.
		/// </summary>
		public int ExtraAmulets
		{
			get { return GetConsumable(ConsumableType.Amulet); }
			set { SetConsumable(ConsumableType.Amulet, value); }
		}

		public int LivesCount
		{
			get { return GetConsumable(ConsumableType.Live); }
			set { SetConsumable(ConsumableType.Live, value); }
		}

		public int StaminaAmount
		{
			get { return GetConsumable(ConsumableType.Stamina); }
			set { SetConsumable(ConsumableType.Stamina, value); }
		}

		public int GoldAmount
		{
			get { return GetConsumable(ConsumableType.Gold); }
			set { SetConsumable(ConsumableType.Gold, value); }
		}

		public int SilverAmount
		{
			get { return GetConsumable(ConsumableType.Silver); }
			set { SetConsumable(ConsumableType.Silver, value); }
		}

		public int GloryAmount
		{
			get { return GetConsumable(ConsumableType.Glory); }
			set { SetConsumable(ConsumableType.Glory, value); }
		}

		public int ExtraStaminaAmount
		{
			get { return GetConsumable(ConsumableType.ExtraStamina); }
			set { SetConsumable(ConsumableType.ExtraStamina, value); }
		}

		public int ExternalSkillSlots;
		/// <summary>
		/// Example: an ExternalSkillSlots value of 2 gives 2 + MinSkillSlots 3 = 5.
		/// </summary>
		public int SkillSlots { get { return ExternalSkillSlots + MinSkillSlots; } }

		public DateTime LastFacebookInviteTime;

		/// <summary>
		/// Three hours after UTC midnight, named as the point where a new day begins.
		/// </summary>
		public static readonly TimeSpan NewDayUTCTime = TimeSpan.FromHours (3);

		/// <summary>
		/// Per-level data keyed by string, which feeds Score. Serialization ignores it, so it
		/// travels as ProgressKeyValuePairs.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		public Dictionary<string, LevelProgressData> Progress = new Dictionary<string, LevelProgressData> ();

		/// <summary>
		/// Filled only by OnSerializing and read only by OnDeserialized; between those calls these
		/// lists can be stale or null.
		/// </summary>
		public List<KeyValuePair<string, LevelProgressData>> ProgressKeyValuePairs;
		public List<ProductType> RestoredProductsList;

		#region Encryption
		/// <summary>
		/// Both fields are marked NonSerialized, so serialization writes the list as it is stored
		/// but not the key or this flag.
		/// </summary>
		[NonSerialized]
		public bool IsConsumablesEncrypted = false;
		[NonSerialized]
		public int EncryptionKey = 0;
		#endregion

		public int Score
		{
			get
			{
				// Sums the Score of every level entry; an empty Progress gives 0.
				return Progress.Sum(kv => kv.Value.Score);
			}
		}

		public bool GameRated = false;

		/// <summary>
		/// Even the getter changes state. It stamps the current character's record with the current
		/// time, or adds an empty record, then returns the live list, so edits land in the
		/// progress.
		/// </summary>
		public List<string> SelectedSkillsModifiable
		{
			get
			{
				var character = CustomizeationShopItems.CurrentChatacter;
				foreach (var record in SelectedSkills)
				{
					if (record.Character == character)
					{
						record.LastModificationTime = DateTime.UtcNow;
						return record.SelectedSkills;
					}
				}
				var ret = new List<string>();
				SelectedSkills.Add(new SelectedSkill { Character = character, LastModificationTime = DateTime.UtcNow, SelectedSkills = ret });
				return ret;
			}
			// Replaces the list in the current character's record, or adds a new record if no
			// record matches.
			set
			{
				var character = CustomizeationShopItems.CurrentChatacter;
				foreach (var record in SelectedSkills)
				{
					if (record.Character == character)
					{
						record.SelectedSkills = value;
						record.LastModificationTime = DateTime.UtcNow;
						return;
					}
				}
				SelectedSkills.Add(new SelectedSkill { Character = character, LastModificationTime = DateTime.UtcNow, SelectedSkills = value });
			}
		}

		/// <summary>
		/// Fills the serializable mirror lists from Progress and RestoredProducts and tidies the
		/// skill records; run it before writing.
		/// </summary>
		public void OnSerializing()
		{
			ProgressKeyValuePairs = Progress.ToList();
			RestoredProductsList = RestoredProducts.ToList();
			CustomizeationShopItems.OnSerializing();
			FixSelectedSkills();
		}

		/// <summary>
		/// Rebuilds Progress and RestoredProducts only from mirror lists that are not null;
		/// otherwise the existing objects stay.
		/// </summary>
		public void OnDeserialized()
		{
			if (ProgressKeyValuePairs != null)
				Progress = ProgressKeyValuePairs.ToDictionary(kv => kv.Key, kv => kv.Value);
			if (RestoredProductsList != null)
				RestoredProducts = new HashSet<ProductType>(RestoredProductsList);
			CustomizeationShopItems.OnDeserialized();
			FixSelectedSkills();
		}

		public void FixSelectedSkills()
		{
			if (SelectedSkills != null)
			{
				// Keeps one record per character, the latest by LastModificationTime: records
				// stamped 10:00 and 11:00 for one character leave only the 11:00 one. Duplicate
				// names in each skill list are then dropped.
				SelectedSkills = SelectedSkills.GroupBy(s => s.Character)
					.Select(g => g.MaxBy(s => s.LastModificationTime)).ToList();
				foreach (var record in SelectedSkills)
					record.SelectedSkills = record.SelectedSkills.Distinct().ToList();
			}
		}

		#region public methods

		/// <summary>
		/// A missing entry reads as 0 in both modes, because when masked the fallback is the key
		/// itself and key ^ key = 0. Example: with key 5, a stored 7 reads as 7 ^ 5 = 2.
		/// </summary>
		public int GetConsumable(ConsumableType type)
		{
			var i = ConsumablesAmountKeyValuePairs.FindIndex(kv => kv.Key == type);
			var count = i == -1 ? (IsConsumablesEncrypted ? EncryptionKey : 0) : ConsumablesAmountKeyValuePairs[i].Value;
			return IsConsumablesEncrypted ? count ^ EncryptionKey : count;
		}

		/// <summary>
		/// A new type is first appended with a placeholder that decodes to 0, then overwritten at
		/// its index with the masked or plain count. Existing entries are replaced whole, since a
		/// KeyValuePair cannot be changed in place.
		/// </summary>
		public void SetConsumable(ConsumableType type, int count)
		{
			var i = ConsumablesAmountKeyValuePairs.FindIndex(kv => kv.Key == type);
			if (i == -1)
			{
				i = ConsumablesAmountKeyValuePairs.Count;
				ConsumablesAmountKeyValuePairs.Add(new KeyValuePair<ConsumableType, int>(type, (IsConsumablesEncrypted ? EncryptionKey : 0)));
			}
			ConsumablesAmountKeyValuePairs[i] = new KeyValuePair<ConsumableType, int>(type, (IsConsumablesEncrypted ? count ^ EncryptionKey : count));
		}

		/// <summary>
		/// Works on decoded values, so the mask is applied once to the result: reading 2 and adding
		/// 3 stores 5 ^ key.
		/// </summary>
		public void AddConsumable(ConsumableType type, int added)
		{
			SetConsumable(type, GetConsumable(type) + added);
		}

		/// <summary>
		/// Runs only when the amounts are not masked yet, so the key is never applied twice.
		/// Random.Next gives a non-negative int, and each pair is XORed with it.
		/// </summary>
		public void TryEncryptConsumables()
		{
			if (!IsConsumablesEncrypted)
			{
				IsConsumablesEncrypted = true;
				EncryptionKey = new System.Random().Next();
				if (ConsumablesAmountKeyValuePairs != null)
					ConsumablesAmountKeyValuePairs = ConsumablesAmountKeyValuePairs.Select(kv =>
							new KeyValuePair<ConsumableType, int>(kv.Key, kv.Value ^ EncryptionKey))
						.ToList();
			}
		}

		/// <summary>
		/// XOR is its own inverse, so applying the same key restores the plain amounts; the key is
		/// then reset to 0.
		/// </summary>
		public void TryDecryptConsumables()
		{
			if (IsConsumablesEncrypted)
			{
				if (ConsumablesAmountKeyValuePairs != null)
					ConsumablesAmountKeyValuePairs = ConsumablesAmountKeyValuePairs.Select(kv =>
							new KeyValuePair<ConsumableType, int>(kv.Key, kv.Value ^ EncryptionKey))
						.ToList();

				IsConsumablesEncrypted = false;
				EncryptionKey = 0;
			}
		}

		/// <summary>
		/// Assigns references, so the collections are shared with src afterwards. The key is copied
		/// together with the masked list so reads stay consistent. SelectedSkills, GameRated and
		/// the mirror lists keep their current values.
		/// </summary>
		public virtual void CopyFrom(PlayerProgressBase src)
		{
			InfinityLives = src.InfinityLives;
			LastLiveUpdateTime = src.LastLiveUpdateTime;
			LastStaminaUpdateTime = src.LastStaminaUpdateTime;
			ExternalSkillSlots = src.ExternalSkillSlots;
			LastFacebookInviteTime = src.LastFacebookInviteTime;
			InvitedFacebookFriendsIds = src.InvitedFacebookFriendsIds;
			RestoredProducts = src.RestoredProducts;
			OpenedSkills = src.OpenedSkills;
			BoosterUsagesCount = src.BoosterUsagesCount;
			CustomizeationShopItems = src.CustomizeationShopItems;
			ArenaStatistics = src.ArenaStatistics;
			ConsumablesAmountKeyValuePairs = src.ConsumablesAmountKeyValuePairs;
			Progress = src.Progress;
			IsConsumablesEncrypted = src.IsConsumablesEncrypted;
			EncryptionKey = src.EncryptionKey;
		}

		#endregion

		/// <summary>
		/// With 3 base slots, ExternalSkillSlots is capped at 2, so SkillSlots tops out at MaxSkills, 5.
		/// </summary>
		public const int MinSkillSlots = 3;
		public const int MaxSkills = 5;
		/// <summary>
		/// From 1 this goes to 2; from 2 it stays 2.
		/// </summary>
		public void AddExternalSkillSlot()
		{
			ExternalSkillSlots = Math.Min(ExternalSkillSlots + 1, MaxSkills - MinSkillSlots);
		}
	}
}
