using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Player progress related to stats over one level.
/// </summary>
public class LevelStat
{
    public string name;
    public int difficulty;
    public float timestampStart;
    public int timestampStartUTC;
    public float timestampFinish;
    public SubLevelStat[] subLevelStats;
    public int zombiesTotal;
    public bool success;
    public int goldCollected;
    public int kokuCollected;
    public int kokuChallenges;
    public bool displayScore;
    public int highestSublevelComplete;
    public float gameVersion; // needed to later identify which information we discarded
    public bool playerQuit;

    /// <summary>
    /// A successful level earns the bonus only if every played sub-level killed at least the
    /// configured non-boss count for this level; unplayed sub-levels are ignored.
    /// </summary>
    public bool exterminationBonus
    {
        get
        {
            if (!success)
                return false;
            int nonBossCount = GameConfig.GetInstance().GetSubLevelNonBossCount(name);
            foreach (SubLevelStat subLevelStat in subLevelStats)
            {
                if (subLevelStat.played && nonBossCount > subLevelStat.zombiesKilled)
                    return false;
            }
            return true;
        }
    }

    public Dictionary<string, int> specialStats = new Dictionary<string, int>();
    /// <summary>
    /// Summed on every read from the sub-level entries, so it is never stored separately and a null
    /// subLevelStats array throws here.
    /// </summary>
    public int zombiesKilled
    {
        get
        {
            int total = 0;
            foreach (SubLevelStat subLevelStat in subLevelStats)
            {
                total += subLevelStat.zombiesKilled;
            }
            return total;
        }
    }

    /// <summary>
    /// Player progress related to stats over one SubLevel out of one level.
    /// </summary>
    public class SubLevelStat
    {
        public int zombiesKilled;
        public float timestampStart;
        public float timestampFinish;
        public bool played;
    }
}

/// <summary>
/// Tracking game progress.
/// </summary>
public class PlayerProgress
{
    static PlayerProgress instance;

    /// <summary>
    /// How much Koku the player has such that he can buy items.
    /// </summary>
    public int koku;

    /// <summary>
    /// How much Gold the player has such that he can close Shop 'n' Go!.
    /// </summary>
    public int gold;

    /// <summary>
    /// Lifetime Koku collected by player.
    /// </summary>
    public int kokuLifetime;

    /// <summary>
    /// Lifetime Gold collected by player.
    /// </summary>
    public int goldLifetime;

    /// <summary>
    /// How much Shadow Power the player has.
    /// </summary>
    public int shadowPower;

    public int shadowPowerRefills;

    public int shadowPowerTimer;

    /// <summary>
    /// The name of the current level that the player is attempting.
    /// </summary>
    public string currentLevelName;

    /// <summary>
    /// A 1-indexed number representing which level of the level chain the player is on.
    /// So the first level would be 1, second would be 2...
    /// </summary>
    public int currentLevelNumber;

    public int currentLevelDifficulty;

    public bool isCampaignLevel;

    public Stack<LevelStat> playHistory;

    public int previousSceneID;

    /// <summary>
    /// Current player health for persisting between level loads.
    /// </summary>
    public float prevHealth;

    public int lastPlayHistoryUploadLength;

    /// <summary>
    /// Uploading timestamp
    /// </summary>
    public int uploadTimestamp;

    public string devicePlatform;
    public string deviceOS;
    public float gameVersion; // needed to later identify which information we discarded
    public string uniqueID;

    public bool GamePlayRun = false; // Set to true from scene 0 to scene 1 button

    private int rewardAmount;
    private bool kokuFlag;

    /* VALIDATED HASHSETS AND DICTIONARIES ***/
    /*                                       */
    public Dictionary<string, LevelStatus> arenas = new Dictionary<string, LevelStatus>();
    public Dictionary<string, LevelStatus> campaigns = new Dictionary<string, LevelStatus>();
    public Dictionary<string, ItemStatus> inventory = new Dictionary<string, ItemStatus>();
    public Dictionary<string, CharacterStatLevels> characterStatLevels = new Dictionary<string, CharacterStatLevels>();
    public Dictionary<string, ItemSlot> itemSlots = new Dictionary<string, ItemSlot>();
    public Dictionary<string, int> inAppPurchases = new Dictionary<string, int>();
    public Dictionary<string, Highscore> localHighscore = new Dictionary<string, Highscore>();
    public HashSet<string> dealPurchases = new HashSet<string>();
    public HashSet<string> freeItemRecieves = new HashSet<string>();
    /*                                       */
    /*****************************************/

    /* Character Select                      */
    /*                                       */
    /// <summary>
    /// Main character to be used
    /// </summary>
    public string currentSelectedMainCharacter = string.Empty;

    /// <summary>
    /// Current characters yet to be placed in the arena after a round.
    /// </summary>
    public Queue<string> currentSelectedArenaCharacters = new Queue<string>();
    /*                                       */
    /*****************************************/

    /* Unused Variables                      */
    /*                                       */
    /// <summary>
    /// Sets Graze Mode button in-game soft unlocked.
    /// </summary>
    public bool neverRunBefore = true;

    public bool firstTimeShadowPowerRunOut = true;
    /*                                       */
    /*****************************************/

    /// <summary>
    /// Saves the player progress, writing it to corresponding file.
    /// </summary>
    public static void SaveInstance()
    {
        FileUtility.WriteEncrypted(instance, FileUtility.FileType.PlayerProgress);
    }

    /// <summary>
    /// Returns the player progress, reading it from corresponding file if needed.
    /// </summary>
    public static PlayerProgress GetInstance()
    {
        // The first read uses the saved file; any exception falls back to the internal default
        // file, and an exception from that second read is not caught.
        if (instance == null)
        {
            try
            {
                instance = FileUtility.ReadEncrypted<PlayerProgress>(FileUtility.FileType.PlayerProgress, false);
            }
            catch (Exception exception)
            {
                Debug.Log("Other exception caught. Loading internal PlayerProgress file.\n" + exception.Message);
                instance = FileUtility.ReadEncrypted<PlayerProgress>(FileUtility.FileType.PlayerProgress, true);
            }
        }

        // Device info is refreshed on every call, not only after loading, whenever the stored ID
        // is missing, the device differs or the game version changed.
        if (instance.uniqueID == null ||
            instance.uniqueID != UnityEngine.SystemInfo.deviceUniqueIdentifier ||
            instance.gameVersion != GameConfig.VERSION_NUMBER)
        {
            instance.InitDeviceInfo();
        }

        return instance;
    }

    public void Reset()
    {
        // This replaces the shared instance with the internal default file, so the object this is
        // called on is no longer the one GetInstance returns.
        instance = FileUtility.ReadEncrypted<PlayerProgress>(FileUtility.FileType.PlayerProgress, true);
        UnityEngine.Debug.LogWarning("Resetting Playerprogress Data!");
    }

    public void InitDeviceInfo()
    {
        deviceOS = UnityEngine.SystemInfo.operatingSystem;
        uniqueID = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        gameVersion = GameConfig.VERSION_NUMBER;
        devicePlatform = "Android-" + UnityEngine.SystemInfo.deviceModel;
    }

    public string GetHighestUnlockedLevel()
    {
        // Starts at the first campaign level, so a player with nothing completed still gets a
        // level; the result is the last completed level in configured order, even if earlier ones
        // are not completed.
        string lastUnlocked = GameConfig.GetInstance().campaignLevelOrder[0];
        foreach (string levelName in GameConfig.GetInstance().campaignLevelOrder)
        {
            if (CheckCompleted(levelName))
                lastUnlocked = levelName;
        }

        return lastUnlocked;
    }

    #region Check and Set Completed

    /// <summary>
    /// One static field shared by all calls, so a level name matching neither tag reuses whatever
    /// status the previous call left here.
    /// </summary>
    static LevelStatus status;
    /// <summary>
    /// Check if the player has beaten the level on any difficulty.
    /// </summary>
    /// <param name="level">Level.</param>
    public bool CheckCompleted(string level)
    {
        /* VALIDATED HASHSETS AND DICTIONARIES */
        if (level.Contains(GameConfig.ARENA_LEVEL_TAG))
        {
            // Arena entries are not created on demand here, so an unknown arena name throws
            // KeyNotFoundException.
            status = arenas[level];
        }
        else if (level.Contains(GameConfig.CAMPAIGN_LEVEL_TAG))
        {
            // An unknown campaign level gets an empty entry and counts as not completed, so later
            // difficulty lookups on it do not throw.
            if (!campaigns.ContainsKey(level))
            {
                campaigns.Add(level, new LevelStatus());
                    return false;
            }

            status = campaigns[level];
        }

        foreach (bool levelDifficulty in status.completed)
        {
            if (levelDifficulty)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Check if the player has beaten the level while considering difficulty.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="difficulty">Difficulty Level.</param>
    public bool CheckCompleted(string level, int difficulty)
    {
        /* VALIDATED HASHSETS AND DICTIONARIES */
        if (level.Contains(GameConfig.ARENA_LEVEL_TAG))
        {
            status = arenas[level];
        }
        else if (level.Contains(GameConfig.CAMPAIGN_LEVEL_TAG))
        {
            // Unlike the single-argument overload, this does not create missing entries;
            // difficulty must be 0 to 2 to index the three-element array.
            status = campaigns[level];
        }

        return status.completed[difficulty];
    }

    /// <summary>
    /// Stores information about which level has been completed.
    /// </summary>
    /// <param name="level">the name of the level</param>
    /// <param name="difficulty">the difficulty completed</param>
    public void SetCompleted(string level, int difficulty)
    {
        /* VALIDATED HASHSETS AND DICTIONARIES */
        if (level.Contains(GameConfig.ARENA_LEVEL_TAG))
        {
            // Assumes the entry already exists and difficulty is 0 to 2; nothing is saved here.
            arenas[level].completed[difficulty] = true;
        }
        else if (level.Contains(GameConfig.CAMPAIGN_LEVEL_TAG))
        {
            campaigns[level].completed[difficulty] = true;
        }
    }
    #endregion

    #region Statistics

    public void SetKillCount(int newCount)
    {
        if (isCampaignLevel == true)
        {
            // In campaigns the sub-level index is currentLevelNumber, which is 1-indexed, so
            // subLevelStats needs a slot beyond the last sub-level; arenas always use slot 0.
            playHistory.Peek().subLevelStats[currentLevelNumber].zombiesKilled = newCount;
        }
        else
        {
            playHistory.Peek().subLevelStats[0].zombiesKilled = newCount;
        }
    }

    public LevelStat GetLastLevelStat()
    {
        return playHistory.Peek();
    }

    public void ClearDisplayScore()
    {
        // Enumerates the whole history stack, newest first, and saves once afterwards.
        foreach (LevelStat levelstat in playHistory)
        {
            levelstat.displayScore = false;
        }
        SaveInstance();
    }

    public void AddInAppPurchase(string productName)
    {
        if (inAppPurchases.ContainsKey(productName))
        {
            inAppPurchases[productName]++;
        }
        else
        {
            inAppPurchases.Add(productName, 1);
        }
    }

    public bool SpawnedBoss()
    {
        return playHistory.Peek().specialStats.ContainsKey(GameConfig.SPECIAL_STAT_BOSS_ACTIVATED);
    }

    public void AddSpecialStat(string statName, int newValue, bool replaceValue = false)
    {
        // Variables cannot be added to LevelStat because of save issues, thus have to do a lookup in a Dictionary
        if (!replaceValue && playHistory.Peek().specialStats.ContainsKey(statName))
        {
            playHistory.Peek().specialStats[statName] += newValue;
        }
        else
        {
            playHistory.Peek().specialStats[statName] = newValue;
        }

        if (isCampaignLevel == true)
        {
            // Assumes every campaign stat name starts with SPECIAL_STAT_TAG; the tag is stripped
            // so the bare name can be matched against challenge names. Only the increment is
            // passed on, not the new total.
            CheckChallenges(statName.Remove(0, GameConfig.SPECIAL_STAT_TAG.Length), newValue); // remove special stat
        }
    }

    public void AddKillCount(CharacterControl.DamageType damageType)
    {
        switch (damageType)
        {
            case CharacterControl.DamageType.ATTACK_GEISHA:
                AddSpecialStat(GameConfig.SPECIAL_STAT_ATTACK_GEISHA_KILLS, 1);
                break;
            case CharacterControl.DamageType.KUNAI:
                AddSpecialStat(GameConfig.SPECIAL_STAT_KUNAI_KILLS, 1);
                break;
            case CharacterControl.DamageType.SHADOW_GEISHA:
                AddSpecialStat(GameConfig.SPECIAL_STAT_SHADOW_GEISHA_KILLS, 1);
                break;
            case CharacterControl.DamageType.SHURIKEN:
                AddSpecialStat(GameConfig.SPECIAL_STAT_SHURIKEN_KILLS, 1);
                break;
        }
    }

    /// <summary>
    /// A challenge matches when its name contains the stat name, so one stat can advance several
    /// challenges.
    /// </summary>
    public void CheckChallenges(string statName, int currentValue)
    {
        foreach (GameConfig.Challenge gameConfigChallenge in StandardGameplayObjects.gameConfig.campaignLevels[currentLevelName].challenges)
        {
            if (gameConfigChallenge.name.Contains(statName))
            {
                /* VALIDATED HASH AND DICTIONARY */
                if (campaigns[currentLevelName].challenges == null)
                {
                    campaigns[currentLevelName].challenges = new Dictionary<string, int[]>();
                }
                if (!campaigns[currentLevelName].challenges.ContainsKey(gameConfigChallenge.name))
                {
                    campaigns[currentLevelName].challenges.Add(gameConfigChallenge.name, new int[3]);
                }
                // The progress array has three slots, one per difficulty, so
                // currentLevelDifficulty must be 0 to 2.
                campaigns[currentLevelName].challenges[gameConfigChallenge.name][currentLevelDifficulty] += currentValue;

                if (campaigns[currentLevelName].challengeCompleted == null)
                {
                    campaigns[currentLevelName].challengeCompleted = new Dictionary<string, bool[]>();
                }
                if (!campaigns[currentLevelName].challengeCompleted.ContainsKey(gameConfigChallenge.name))
                {
                    campaigns[currentLevelName].challengeCompleted.Add(gameConfigChallenge.name, new bool[3]);
                }
                // Completion compares this run's stat total with the goal, not the accumulated
                // progress, and the false check keeps the reward from being paid twice.
                if (
                    playHistory.Peek().specialStats[GameConfig.SPECIAL_STAT_TAG + statName] >=
                    gameConfigChallenge.goal[currentLevelDifficulty] &&
                    campaigns[currentLevelName].challengeCompleted[gameConfigChallenge.name][currentLevelDifficulty] ==
                    false)
                {   // Only apply once
                    campaigns[currentLevelName].challengeCompleted[gameConfigChallenge.name][
                        currentLevelDifficulty] = true; //record completion of challenge
                    ToastControl.ShowToast(ToastControl.ToastType.Challenge); // let player know
                    ApplyReward(gameConfigChallenge.reward[currentLevelDifficulty], RewardType.Challenge); // credit player
                }
            }
        }
    }

    public bool GetChallengeComplete(string levelName, string challengeName, int difficulty)
    {
        /* VALIDATED HASH AND DICTIONARY */
        if (campaigns[levelName].challengeCompleted == null || !campaigns[levelName].challengeCompleted.ContainsKey(challengeName))
        {
            return false;
        }
        else
        {
            return campaigns[levelName].challengeCompleted[challengeName][difficulty];
        }
    }

    #endregion

    #region Rewards

    public void ApplyReward(string rewardString, RewardType rewardType)
    {
        // Assume reward "{1}{2}" where {1} is K (Koku) or G (Gold) and {2} is amount (int)
        switch (rewardString[0])
        {
            case ('K'):
                kokuFlag = true;
                break;
            case ('G'):
                kokuFlag = false;
                break;
        }

        // For example, "K150" adds 150. A string without a valid integer after the first character
        // throws FormatException.
        rewardAmount = int.Parse(rewardString.Substring(1));

        switch (rewardType)
        {
            case RewardType.RewardGeisha:
                if (kokuFlag)
                {
                    GetLastLevelStat().kokuCollected += rewardAmount;
                }
                else
                {
                    GetLastLevelStat().goldCollected += rewardAmount;
                }
                break;
            case RewardType.Challenge:
                // Challenge rewards always go into kokuChallenges, whatever their currency letter.
                GetLastLevelStat().kokuChallenges += rewardAmount;
                break;
        }

        // fire off ingame message to show what currency was collected
        InGameMessage.GetInstance().ShowMessage(
            "+" + rewardAmount +
            (kokuFlag ? " Koku" : " Gold"),
            kokuFlag ? Color.white : Color.yellow
            , false);
    }
    #endregion

    #region Leaderboards
    // ############################################
    /// Highscore-related relevant methods
    // ############################################

    public long GetLocalHighscore(string levelname)
    {
        /* VALIDATED HASH AND DICTIONARY */
        try
        {
            // A missing key throws, and the catch then stores a fresh zero score under that
            // leaderboard ID and returns it.
            return localHighscore[GameConfig.GetInstance().GetLeaderboardID(levelname)].Score;
        }
        catch
        {
            localHighscore[GameConfig.GetInstance().GetLeaderboardID(levelname)] = new Highscore();
            return localHighscore[GameConfig.GetInstance().GetLeaderboardID(levelname)].Score;
        }
    }

    #endregion

    #region Lookups

    /// <summary>
    /// A new character starts with all six stats at level 0.
    /// </summary>
    public CharacterStatLevels GetCharacterStatLevel(string character)
    {
        if (!characterStatLevels.ContainsKey(character))
        {
            Debug.Log("Creating new entry for " + character + " in characterStatLevels");
            characterStatLevels[character] = new CharacterStatLevels();
            characterStatLevels[character].statLevel = new Dictionary<string, int>();
            characterStatLevels[character].statLevel["CHARACTER_STAT_DAMAGE"] = 0;
            characterStatLevels[character].statLevel["CHARACTER_STAT_ARMOUR"] = 0;
            characterStatLevels[character].statLevel["CHARACTER_STAT_ATTACK_TIME"] = 0;
            characterStatLevels[character].statLevel["CHARACTER_STAT_HEALTH"] = 0;
            characterStatLevels[character].statLevel["CHARACTER_STAT_SPEED"] = 0;
            characterStatLevels[character].statLevel["CHARACTER_STAT_RECOVERY"] = 0;
        }
        return characterStatLevels[character];
    }

    public LevelStatus GetArenas(string levelName)
    {
        if (!arenas.ContainsKey(levelName))
        {
            Debug.Log("Creating new entry for " + levelName + " in arenas");
            arenas[levelName] = new LevelStatus();
        }
        return arenas[levelName];
    }

    public LevelStatus GetCampaigns(string levelName)
    {
        if (!campaigns.ContainsKey(levelName))
        {
            Debug.Log("Creating new entry for " + levelName + " in campaigns");
            campaigns[levelName] = new LevelStatus();
        }
        return campaigns[levelName];
    }

    #endregion

    /// <summary>
    /// Information about whether a player has completed a level, and the challenges for the level.
    /// </summary>
    public class LevelStatus
    {
        // Indices: 0- easy, 1- normal, 2- difficult
        public bool[] completed = new bool[3];
        /* VALIDATED HASHSET AND DICTIONARY */
        public bool unlocked;

        /// <summary>
        /// Tracks if the player picked up a free item geisha yet
        /// </summary>
        public bool[] freeitemReceived = new bool[3];

        public Dictionary<string, int[]> challenges;    //first is name of challenge, second is array holding player progress in the three difficulties
        public Dictionary<string, bool[]> challengeCompleted; // holds completed status per diffuclty for the challenge

        /// <summary>
        /// List of all the items received from item geishas. Based on their group.
        /// </summary>
        public HashSet<int> geishaGroupsCollected = new HashSet<int>();
    }

    public class ItemStatus
    {
        public int count; // The amount available for player
        /* VALIDATED HASHSET AND DICTIONARY */
        public bool unlocked;
        public int purchases; //Tracks lifetime Koku purchases
    }

    public class ItemSlot
    {
        public bool unlocked;
        public bool isAvailable;
        public string itemName = string.Empty;
    }

    public class CharacterStatLevels
    {
        public bool unlocked;
        public Dictionary<string, int> statLevel = new Dictionary<string, int>();
    }


    public class Highscore
    {
        private bool dirty = false;
        private long score;

        /// <summary>
        /// Returns <c>true</c> if this score has not been uploaded.
        /// </summary>
        /// <value><c>true</c> if dirty; otherwise, <c>false</c>.</value>
        public bool Dirty
        {
            get { return dirty; }
            // Every assignment writes the whole progress file, even when the value does not
            // change.
            set { dirty = value; PlayerProgress.SaveInstance(); }
        }

        public long Score
        {
            get { return score; }
            set
            {
                // Negative values reset the score to 0 without marking it dirty or saving;
                // otherwise only a higher score is kept, and it is marked for upload and saved.
                if (value < 0)
                    score = 0;
                else if (value > score)
                {
                    score = value;
                    dirty = true;
                    PlayerProgress.SaveInstance();
                }
            }
        }
    }

    public enum RewardType
    {
        /// <summary>
        /// These names are persisted in save files, so renaming them breaks loading of existing
        /// saves.
        /// </summary>
        RewardGeisha, //these need to be capitalized to prevent conflicts with legacy data/savefiles
        Challenge
    }
}
