/*
 * Holds one player's saved state and converts it to and from an XML element: per-level results,
 * opened skills with a sync flag, lives, score, invited friend ids and restored purchases.
 * ParseProgress reads a PlayerProgress element into a new instance. It fills defaults for missing
 * attributes and sends each child element, by name, to an inline loop or a private Parse helper.
 * CreateNode writes the same attributes and children back, calling the private Save helpers last.
 * Between loads and saves, SetProgress, AddProgress and UnlockSkill change the level and skill
 * dictionaries that StarsCount, OpenedSkills and NonSynchronizedSkills read from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Represent player progress on levels.
/// </summary>
public class PlayerProgress
{
    /// <summary>
    /// Overall score of a player.
    /// </summary>
    public int Score;

    /// <summary>
    /// How many slots for skill user has.
    /// </summary>
    public int ExternalSkillSlots;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlayerProgress"/> class.
    /// </summary>
    /// <param name="playerName">Name of the player.</param>
    /// <param name="playerId">Hash of player name.</param>
    public PlayerProgress(string playerName, string playerId)
    {
        // Only name and id are set here. Counters start at zero, InfinityLives at false and
        // LastLiveUpdateTime at DateTime.MinValue until ParseProgress or a caller fills them.
        PlayerName = playerName;
        PlayerId = playerId;
    }

    /// <summary>
    /// Keyed by LevelProgressData.LevelName. AddProgress, SetProgress and ParseProgress each
    /// replace an existing entry for a name rather than adding a second one.
    /// </summary>
    private Dictionary<string, LevelProgressData> _progress = new Dictionary<string, LevelProgressData>();
    /// <summary>
    /// Maps a skill name to its synchronized flag. Having the key means the skill is opened, and a
    /// false value keeps the skill listed in NonSynchronizedSkills.
    /// </summary>
    private readonly Dictionary<string, bool> _openedSkills = new Dictionary<string, bool>();

    /// <summary>
    /// Gets the progress.
    /// </summary>
    /// <value>
    /// The progress.
    /// </value>
    public Dictionary<string, LevelProgressData> Progress
    {
        // Returns the live dictionary, not a copy. Callers can add or remove entries directly,
        // which bypasses SetProgress's higher-score rule.
        get { return this._progress; }
        private set { this._progress = value; }
    }

    /// <summary>
    /// Gets the name of the player.
    /// </summary>
    /// <value>
    /// The name of the player.
    /// </value>
    public string PlayerName { get; private set; }

    /// <summary>
    /// Gets the player id.
    /// </summary>
    /// <value>
    /// The player id.
    /// </value>
    public string PlayerId { get; private set; }

    /// <summary>
    /// Gets or sets the last played level id.
    /// </summary>
    /// <value>
    /// The last level id.
    /// </value>
    public int LastLevelId { get; set; }

    /// <summary>
    /// Gets or sets last recorded lives count.
    /// </summary>
    public int LivesCount { get; set; }

    /// <summary>
    /// Gets or sets how many extra amulets that player has
    /// </summary>
    public int ExtraAmulets { get; set; }

    /// <summary>
    /// Does player have infinity lives.
    /// </summary>
    public bool InfinityLives { get; set; }

    /// <summary>
    /// new DateTime() is DateTime.MinValue, so it is saved as 0001-01-01T00:00:00 until an invite
    /// time is loaded or assigned.
    /// </summary>
    public DateTime LastFacebookInviteTime = new DateTime();
    public List<string> InvitedFacebookFriendsIds = new List<string>();
    /// <summary>
    /// Maps a gate name to the friend ids invited for it. A gate with a null or empty list is still
    /// saved as an empty Gate element and reloads as an empty list.
    /// </summary>
    public Dictionary<string, List<string>> InvitedFacebookFriendsForGates = new Dictionary<string, List<string>>();


    /// <summary>
    /// A set, so adding the same product twice keeps one entry. Products are saved as enum names
    /// and parsed back ignoring case.
    /// </summary>
    public HashSet<BillingController.ProductType> RestoredProducts = new HashSet<BillingController.ProductType>();

    /// <summary>
    /// When lives count was recorded last time.
    /// </summary>
    public DateTime LastLiveUpdateTime { get; set; }

    /// <summary>
    /// Gets opened skill that wasn't synchronized with other platforms.
    /// </summary>
    public IEnumerable<string> NonSynchronizedSkills
    {
        // The query is deferred and reads _openedSkills each time it is enumerated, so it reflects
        // later UnlockSkill calls. Changing the skills while enumerating it throws
        // InvalidOperationException.
        get { return from keyValue in _openedSkills where keyValue.Value == false select keyValue.Key; }
    }

    /// <summary>
    /// Gets the opened skills.
    /// </summary>
    /// <value>
    /// The opened skills.
    /// </value>
    public HashSet<string> OpenedSkills
    {
        // Returns a fresh copy of the keys, so adding to the returned set opens no skill;
        // UnlockSkill does that.
        get { return new HashSet<string>(_openedSkills.Keys); }
    }

    /// <summary>
    /// Gets count of all acquired stars.
    /// </summary>
    public int StarsCount
    {
        get
        {
            // Levels whose name contains "gate" (case-sensitive) are left out. Example: level1
            // with 3 stars and gate1 with 2 stars gives 3. No levels gives 0.
            var result = Progress.Count == 0 ? 0 : Progress.Sum(kv => (!kv.Value.LevelName.Contains("gate") ? kv.Value.StarsCount : 0));
            return result;
        }
    }

    /// <summary>
    /// Only the in-memory name changes; PlayerId keeps its value.
    /// </summary>
    public void RenamePlayer(string newName)
    {
        PlayerName = newName;
    }

    /// <summary>
    /// Restore player progress from xml node.
    /// </summary>
    /// <param name="node">Xml node.</param>
    /// <returns>
    /// Progress for player or if <paramref name="node" /> is invalid then <c>null</c>.
    /// </returns>
    public static PlayerProgress ParseProgress(XmlNode node)
    {
        // A null node, or a node without an attribute collection such as a text node, yields null
        // instead of an instance.
        if (node == null || node.Attributes == null)
        {
            return null;
        }

        XmlAttribute playerNameAttribute = node.Attributes["PlayerName"];
        XmlAttribute playerHashAttribute = node.Attributes["PlayerId"];
        XmlAttribute lastLevelAttribute = node.Attributes["LastLevelId"];
        XmlAttribute livesAttribute = node.Attributes["Lives"];
        XmlAttribute lastLiveUpdateTimeAttribute = node.Attributes["LastLiveUpdateTime"];
        XmlAttribute scoreAttribute = node.Attributes["Score"];
        XmlAttribute externalSkillSlotsAttribute = node.Attributes["ExternalSkillSlots"];
        XmlAttribute extraAmuletsAttribute = node.Attributes["ExtraAmulets"];
        XmlAttribute infinityLivesAttribute = node.Attributes["InfinityLives"];

        // Name and id are the only required attributes. Each other value below falls back to a
        // default when its attribute is missing.
        if (playerNameAttribute == null || playerHashAttribute == null)
        {
            return null;
        }

        // 5 applies only when the attribute is absent. If it is present but not a number, TryParse
        // sets lives to 0, so Lives="x" loads as 0 lives.
        int lives = 5;
        if (livesAttribute != null)
        {
            Int32.TryParse(livesAttribute.Value, out lives);
        }

        // A missing attribute gives UnbiasedTime.UtcNow. A present but unparseable value leaves
        // DateTime.MinValue, because TryParse resets its out value on failure.
        DateTime liveUpdateTime = UnbiasedTime.UtcNow;
        if (lastLiveUpdateTimeAttribute != null)
        {
            DateTime.TryParse(lastLiveUpdateTimeAttribute.Value, out liveUpdateTime);
        }

        // Score, slots and amulets default to 0 and InfinityLives to false. bool.TryParse ignores
        // case, so the "True"/"False" that CreateNode writes reads back.
        int score = 0;
        if (scoreAttribute != null)
        {
            Int32.TryParse(scoreAttribute.Value, out score);
        }

        int externalSkillSlots = 0;
        if (externalSkillSlotsAttribute != null)
        {
            Int32.TryParse(externalSkillSlotsAttribute.Value, out externalSkillSlots);
        }

        int extraAmulets = 0;
        if (extraAmuletsAttribute != null)
        {
            Int32.TryParse(extraAmuletsAttribute.Value, out extraAmulets);
        }

        bool infinityLives = false;
        if (infinityLivesAttribute != null)
        {
            Boolean.TryParse(infinityLivesAttribute.Value, out infinityLives);
        }

        // The initializer runs after the constructor, so PlayerName and PlayerId are set twice to
        // the same values. LastLevelId uses Int32.Parse, which throws FormatException on a
        // non-numeric value instead of defaulting as the others do.
        var player = new PlayerProgress(playerNameAttribute.Value, playerHashAttribute.Value)
        {
            PlayerName = playerNameAttribute.Value,
            PlayerId = playerHashAttribute.Value,
            LastLevelId = lastLevelAttribute == null ? 0 : Int32.Parse(lastLevelAttribute.Value),
            LivesCount = lives,
            LastLiveUpdateTime = liveUpdateTime,
            Score = score,
            ExternalSkillSlots = externalSkillSlots,
            ExtraAmulets = extraAmulets,
            InfinityLives = infinityLives
        };

        // Children are matched by name, so their order in the XML does not matter. Unknown names
        // are skipped, and a repeated element adds to what earlier ones loaded.
        for (int i = 0; i < node.ChildNodes.Count; ++i)
        {
            XmlNode childNode = node.ChildNodes[i];

            switch (childNode.Name)
            {
                case "Progress":
                    for (int j = 0; j < childNode.ChildNodes.Count; ++j)
                    {
                        // A null from ParseNode marks a child that is not a valid level record,
                        // and that child is skipped. A level name seen twice keeps the later
                        // entry.
                        LevelProgressData levelProcess = LevelProgressData.ParseNode(childNode.ChildNodes[j]);
                        if (levelProcess == null)
                        {
                            continue;
                        }

                        if (player.Progress.ContainsKey(levelProcess.LevelName))
                        {
                            player.Progress[levelProcess.LevelName] = levelProcess;
                        }
                        else
                        {
                            player.Progress.Add(levelProcess.LevelName, levelProcess);
                        }
                    }
                    break;

                case "Skills":
                    for (int j = 0; j < childNode.ChildNodes.Count; ++j)
                    {
                        XmlNode skillNode = childNode.ChildNodes[j];
                        if (skillNode.Name != "Skill" || skillNode.Attributes == null)
                        {
                            continue;
                        }

                        XmlAttribute skillName = skillNode.Attributes["SkillName"];
                        XmlAttribute isSynchronized = skillNode.Attributes["IsSynchronized"];

                        if (skillName == null || string.IsNullOrEmpty(skillName.Value))
                        {
                            continue;
                        }

                        // A missing or unparseable IsSynchronized counts as unsynchronized, so the
                        // skill shows up in NonSynchronizedSkills. A repeated SkillName keeps the
                        // last flag.
                        bool syncParsed = false;
                        if (isSynchronized != null)
                        {
                            bool.TryParse(isSynchronized.Value, out syncParsed);
                        }
                        player._openedSkills[skillName.Value] = syncParsed;
                    }
                    break;
                case "InvitedFacebookFriends":
                    // Only a parseable time replaces the current value; a bad or missing one
                    // leaves LastFacebookInviteTime unchanged.
                    var invitationTime = childNode.Attributes["LastFacebookInviteTime"];
                    var parsedInvitationTime = new DateTime();
                    if (invitationTime != null && DateTime.TryParse(invitationTime.Value, out parsedInvitationTime))
                    {
                        player.LastFacebookInviteTime = parsedInvitationTime;
                    }

                    for (int j = 0; j < childNode.ChildNodes.Count; ++j)
                    {
                        XmlNode facebookFriendNode = childNode.ChildNodes[j];
                        if (facebookFriendNode.Name != "Friend" || facebookFriendNode.Attributes == null)
                        {
                            continue;
                        }

                        XmlAttribute facebookId = facebookFriendNode.Attributes["id"];

                        if (facebookId == null)
                        {
                            continue;
                        }

                        // Ids are appended without a duplicate check, so an id listed twice is
                        // stored twice.
                        player.InvitedFacebookFriendsIds.Add(facebookId.Value);
                    }
                    break;
                case "InvitedFacebookFriendsForGates":
                    ParseInvitedFacebookFriendsForGates(childNode, player);
                    break;
                case "RestoredProducts":
                    ParseRestoredProducts(childNode, player);
                    break;
            }
        }

        return player;
    }

    /// <summary>
    /// Writes each product as a Product element whose ProductType attribute holds the enum name. An
    /// empty set still writes an empty RestoredProducts element.
    /// </summary>
    private void SaveRestoredProducts(XmlDocument document, XmlElement playerProgressNode)
    {
        var restoredProductsNode = document.CreateElement("RestoredProducts");
        playerProgressNode.AppendChild(restoredProductsNode);

        foreach (var restoredProduct in RestoredProducts)
        {
            var restoredProductNode = document.CreateElement("Product");
            restoredProductsNode.AppendChild(restoredProductNode);

            var productType = document.CreateAttribute("ProductType");
            restoredProductNode.Attributes.Append(productType);
            productType.Value = restoredProduct.ToString();
        }
    }

    private static void ParseRestoredProducts(XmlNode node, PlayerProgress playerProgress)
    {
        if (node == null || playerProgress == null)
        {
            return;
        }

        for (int i = 0; i < node.ChildNodes.Count; ++i)
        {
            var product = node.ChildNodes[i];
            if (product.Name != "Product" || product.Attributes == null)
            {
                continue;
            }

            var productType = product.Attributes["ProductType"];

            if (productType == null || string.IsNullOrEmpty(productType.Value))
            {
                continue;
            }

            // Parsing ignores case. A name matching no ProductType member makes Enum.Parse throw
            // ArgumentException, which propagates out of ParseProgress.
            var productParsed = (BillingController.ProductType)Enum.Parse(typeof(BillingController.ProductType), productType.Value, true);

            playerProgress.RestoredProducts.Add(productParsed);
        }
    }

    /// <summary>
    /// The time attribute is written even when no friend was invited, so every save contains this
    /// element.
    /// </summary>
    private void SaveInvitedFacebookFriends(XmlDocument document, XmlElement playerProgressNode)
    {
        var invitedFriendsNode = document.CreateElement("InvitedFacebookFriends");
        playerProgressNode.AppendChild(invitedFriendsNode);

        var invitationTimeAttribute = document.CreateAttribute("LastFacebookInviteTime");
        invitedFriendsNode.Attributes.Append(invitationTimeAttribute);
        // This uses the sortable ISO 8601 form, which ParseProgress reads back with
        // DateTime.TryParse in any culture; a failed parse keeps the default time.
        invitationTimeAttribute.Value = LastFacebookInviteTime.ToString("s");

        foreach (var friendsId in InvitedFacebookFriendsIds)
        {
            var invitedFriendNode = document.CreateElement("Friend");
            invitedFriendsNode.AppendChild(invitedFriendNode);

            var invitedFriendIdAttribute = document.CreateAttribute("id");
            invitedFriendNode.Attributes.Append(invitedFriendIdAttribute);
            invitedFriendIdAttribute.Value = friendsId;
        }
    }

    private static void ParseInvitedFacebookFriendsForGates(XmlNode node, PlayerProgress playerProgress)
    {
        if (node == null || playerProgress == null)
        {
            return;
        }

        for (int i = 0; i < node.ChildNodes.Count; ++i)
        {
            var invitedFriendsGateNode = node.ChildNodes[i];
            if (invitedFriendsGateNode.Name != "Gate" || invitedFriendsGateNode.Attributes == null)
            {
                continue;
            }

            var gateNameAttribute = invitedFriendsGateNode.Attributes["name"];

            if (gateNameAttribute == null)
            {
                continue;
            }

            // Gate elements that share a name add to one list instead of replacing it. Two Gate
            // name="a" elements with one friend each give a list of two.
            if (!playerProgress.InvitedFacebookFriendsForGates.ContainsKey(gateNameAttribute.Value))
            {
                playerProgress.InvitedFacebookFriendsForGates[gateNameAttribute.Value] = new List<string>();
            }

            List<string> friends = playerProgress.InvitedFacebookFriendsForGates[gateNameAttribute.Value];

            for (int j = 0; j < invitedFriendsGateNode.ChildNodes.Count; ++j)
            {
                var facebookFriendNode = invitedFriendsGateNode.ChildNodes[j];
                if (facebookFriendNode.Name != "Friend" || facebookFriendNode.Attributes == null)
                {
                    continue;
                }

                var facebookId = facebookFriendNode.Attributes["id"];

                if (facebookId == null)
                {
                    continue;
                }

                // Duplicate friend ids within a gate are kept.
                friends.Add(facebookId.Value);
            }
        }
    }

    /// <summary>
    /// Writes the reverse of ParseInvitedFacebookFriendsForGates: one Gate element with a name
    /// attribute per key, and one Friend child with an id attribute per invited id.
    /// </summary>
    private void SaveInvitedFacebookFriendsForGates(XmlDocument document, XmlElement playerProgressNode)
    {
        var gatesNode = document.CreateElement("InvitedFacebookFriendsForGates");
        playerProgressNode.AppendChild(gatesNode);

        foreach (var invitedFriendsForGateKey in InvitedFacebookFriendsForGates.Keys)
        {
            var gateNode = document.CreateElement("Gate");
            gatesNode.AppendChild(gateNode);

            var gateNameAttribute = document.CreateAttribute("name");
            gateNode.Attributes.Append(gateNameAttribute);
            gateNameAttribute.Value = invitedFriendsForGateKey;

            var invitedFriends = InvitedFacebookFriendsForGates[invitedFriendsForGateKey];

            // The Gate element is already appended at this point, so an empty or null list still
            // saves the gate name, and it reloads as an empty list.
            if (invitedFriends == null || !invitedFriends.Any())
            {
                continue;
            }

            foreach (var invitedFriend in invitedFriends)
            {
                var invitedFriendNode = document.CreateElement("Friend");
                gateNode.AppendChild(invitedFriendNode);

                var invitedFriendIdAttribute = document.CreateAttribute("id");
                invitedFriendIdAttribute.Value = invitedFriend;
                invitedFriendNode.Attributes.Append(invitedFriendIdAttribute);
            }
        }
    }

    /// <summary>
    /// Creates the node.
    /// </summary>
    /// <param name="document">The document.</param>
    public XmlNode CreateNode(XmlDocument document)
    {
        // Builds the element that ParseProgress reads back. Attributes are looked up by name on
        // load, so their order here has no effect. The returned node is created but not attached,
        // so the caller must append it.
        XmlElement rootNode = document.CreateElement("PlayerProgress");
        XmlAttribute playerName = document.CreateAttribute("PlayerName");
        XmlAttribute playerHash = document.CreateAttribute("PlayerId");
        XmlAttribute lastLevelId = document.CreateAttribute("LastLevelId");
        XmlAttribute lives = document.CreateAttribute("Lives");
        XmlAttribute extraAmuletsAttribute = document.CreateAttribute("ExtraAmulets");
        XmlAttribute infinityLivesAttribute = document.CreateAttribute("InfinityLives");
        XmlAttribute liveUpdateTime = document.CreateAttribute("LastLiveUpdateTime");
        XmlAttribute score = document.CreateAttribute("Score");
        XmlAttribute externalSkillSlotsAttribute = document.CreateAttribute("ExternalSkillSlots");

        playerName.Value = PlayerName;
        playerHash.Value = PlayerId;
        lastLevelId.Value = LastLevelId.ToString();
        // When a LiveController instance exists, its lives count and update time are saved instead
        // of LivesCount and LastLiveUpdateTime, and those properties are not updated.
        lives.Value = LiveController.Instance == null ? LivesCount.ToString() : LiveController.Instance.Lives.ToString();
        // This is written in the sortable ISO 8601 form, like the invite time, which DateTime.TryParse
        // reads on load whatever the culture.
        liveUpdateTime.Value = LiveController.Instance == null ? LastLiveUpdateTime.ToString("s") : LiveController.Instance.LastLiveUpdateTime.ToString("s");
        score.Value = Score.ToString();
        externalSkillSlotsAttribute.Value = ExternalSkillSlots.ToString();
        extraAmuletsAttribute.Value = ExtraAmulets.ToString();
        // bool.ToString writes "True" or "False".
        infinityLivesAttribute.Value = InfinityLives.ToString();

        rootNode.Attributes.Append(playerName);
        rootNode.Attributes.Append(playerHash);
        rootNode.Attributes.Append(lastLevelId);
        rootNode.Attributes.Append(lives);
        rootNode.Attributes.Append(extraAmuletsAttribute);
        rootNode.Attributes.Append(infinityLivesAttribute);
        rootNode.Attributes.Append(liveUpdateTime);
        rootNode.Attributes.Append(score);
        rootNode.Attributes.Append(externalSkillSlotsAttribute);

        XmlElement progressNode = document.CreateElement("Progress");
        rootNode.AppendChild(progressNode);

        // Each level writes its own element through LevelProgressData.CreateNode, in dictionary
        // enumeration order.
        foreach (XmlNode xmlNode in
            Progress.Select(levelProgressData => levelProgressData.Value.CreateNode(document)))
        {
            progressNode.AppendChild(xmlNode);
        }

        XmlElement skillsNode = document.CreateElement("Skills");
        rootNode.AppendChild(skillsNode);

        // Every opened skill is written, synchronized or not, with its flag as "True"/"False", so
        // the sync state survives a reload.
        foreach (var openedSkill in _openedSkills)
        {
            var skillNode = document.CreateElement("Skill");
            skillsNode.AppendChild(skillNode);

            var skillName = document.CreateAttribute("SkillName");
            skillName.Value = openedSkill.Key;
            skillNode.Attributes.Append(skillName);

            var isSynchronized = document.CreateAttribute("IsSynchronized");
            isSynchronized.Value = openedSkill.Value.ToString();
            skillNode.Attributes.Append(isSynchronized);
        }

        // These children follow Progress and Skills. ParseProgress matches children by name, so
        // loading does not depend on this order.
        this.SaveInvitedFacebookFriends(document, rootNode);
        this.SaveInvitedFacebookFriendsForGates(document, rootNode);
        this.SaveRestoredProducts(document, rootNode);
        return rootNode;
    }

    /// <summary>
    /// Adds the progress for a level.
    /// </summary>
    /// <param name="levelProgressData">The level process.</param>
    public void AddProgress(LevelProgressData levelProgressData)
    {
        // Replaces any stored record for the level unconditionally, unlike SetProgress, which
        // keeps only a higher score.
        if (Progress.ContainsKey(levelProgressData.LevelName))
        {
            this.Progress[levelProgressData.LevelName] = levelProgressData;
        }
        else
        {
            this.Progress.Add(levelProgressData.LevelName, levelProgressData);
        }
    }

    public void SetProgress(string levelName, int score, int starsCount, bool isDownloadedProgress = false)
    {
        if (this.Progress.ContainsKey(levelName))
        {
            var levelProcess = this.Progress[levelName];

            // Only a higher score replaces the record, and the stars change only with it. Example:
            // stored 100, incoming 120 sets score 120, the new stars, and IsSynchronized to
            // isDownloadedProgress. Equal scores change nothing.
            if (levelProcess.Score < score)
            {
                levelProcess.StarsCount = starsCount;
                levelProcess.Score = score;
                levelProcess.IsSynchronized = isDownloadedProgress;
            }
            else if (isDownloadedProgress && levelProcess.Score > score)
            {
                // A downloaded score below the local one means the local result is better than the
                // remote copy, so it is flagged for syncing. Example: stored 100, downloaded 80
                // keeps 100 and sets IsSynchronized to false.
                levelProcess.IsSynchronized = false;
            }
        }
        else
        {
            // A first result for a level is stored as given. It counts as synchronized only when
            // it came from downloaded progress.
            var levelProcess = new LevelProgressData(levelName, score, starsCount);
            levelProcess.IsSynchronized = isDownloadedProgress;
            this.Progress[levelProcess.LevelName] = levelProcess;
        }
    }

    /// <summary>
    /// Clears progress.
    /// </summary>
    public void ClearProgress()
    {
        this.Progress.Clear();
    }

    /// <summary>
    /// Reset progress for a level.
    /// </summary>
    /// <param name="levelName">Name of the level.</param>
    public void ResetProgress(string levelName)
    {
        // Removing a level that has no record does nothing; a null name throws
        // ArgumentNullException.
        this.Progress.Remove(levelName);
    }

    /// <summary>
    /// Gets progress for a level.
    /// </summary>
    /// <param name="levelName">Name of the level.</param>
    /// <param name="score">The level score.</param>
    /// <param name="starsCount">The level stars count.</param>
    /// <returns>
    /// <c>True</c> if progress was acquired successfully, otherwise <c>false</c>.
    /// </returns>
    public bool GetProgress(string levelName, out int score, out int starsCount)
    {
        // A level without a record returns false with both outputs 0. Only the return value tells
        // an unplayed level from a zero result.
        if (!Progress.ContainsKey(levelName))
        {
            score = 0;
            starsCount = 0;
            return false;
        }

        var levelProcess = this.Progress[levelName];
        score = levelProcess.Score;
        starsCount = levelProcess.StarsCount;

        return true;
    }

    /// <summary>
    /// Unlocks the skill.
    /// </summary>
    /// <param name="skillName">Name of the skill.</param>
    public bool UnlockSkill(string skillName, bool isSynchronized = false)
    {
        // Returns false only when the skill is already open and synchronized. An open but
        // unsynchronized skill is overwritten with the new flag and true is returned, so
        // UnlockSkill(name, true) marks a pending skill as synced.
        if (_openedSkills.ContainsKey(skillName) && _openedSkills[skillName])
        {
            return false;
        }

        this._openedSkills[skillName] = isSynchronized;

        return true;
    }

    /// <summary>
    /// Calculates the total score over all levels.
    /// </summary>
    public int CalculateFullScore()
    {
        // Unlike StarsCount, this includes gate levels. It is computed fresh from the levels
        // rather than read from the Score field, and no levels gives 0.
        var totalScore = Progress.Values.Sum(progress => progress.Score);
        return totalScore;
    }

    /// <summary>
    /// Clears the skills.
    /// </summary>
    public void ClearSkills()
    {
        // Also drops the sync flags, so NonSynchronizedSkills becomes empty.
        this._openedSkills.Clear();
    }
}
