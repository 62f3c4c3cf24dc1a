/*
 * Holds the game's static data: string keys naming characters, bosses, geishas, enemies, store
 * items, slots, levels, stats and screens, plus one lazily loaded instance whose dictionaries map
 * those keys to typed records. GetInstance reads that instance from an encrypted file once and
 * keeps it, and the remaining methods query it. Stat queries combine the per-character base values
 * stored here with upgrade levels read from PlayerProgress. Level queries match names against
 * campaignLevelOrder by substring. Enemy-count queries sum per-level tables and then scale them by
 * sublevel count and the current difficulty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Ionic.Zip;
using JsonFx.Json;


/// <summary>
/// Nested record types describe each kind of entry; instance fields hold the loaded tables, keyed
/// by the string constants declared below.
/// </summary>
public class GameConfig {
    public static readonly bool SAMSUNG_BUILD = false;

    public static readonly float VERSION_NUMBER = 1.13f;
    public static readonly int VERSION_CODE = 24;
    public static readonly int STORAGE_REQUIRED = 350; //the number of megabytes required.
    public static readonly int SHADOW_POWER_NUMBER = 6;
    public static readonly int SLOTS_NUMBER = 6;

    public static readonly string MAIN_CHARACTER_RYU = "MAIN_CHARACTER_RYU";
    public static readonly string MAIN_CHARACTER_AKI = "MAIN_CHARACTER_AKI";
    public static readonly string MAIN_CHARACTER_MAE = "MAIN_CHARACTER_MAE";
    public static readonly string MAIN_CHARACTER_JIN = "MAIN_CHARACTER_JIN";
    public static readonly string MAIN_CHARACTER_KAGE = "MAIN_CHARACTER_KAGE";
    public static readonly string MAIN_CHARACTER_SATO = "MAIN_CHARACTER_SATO";
    public static readonly string MAIN_CHARACTER_KEIKO = "MAIN_CHARACTER_KEIKO";

    public static readonly string BOSS_HAMATCHI = "BOSS_HAMATCHI";
    public static readonly string BOSS_ECHIZEN = "BOSS_ECHIZEN";
    public static readonly string BOSS_BIZEN = "BOSS_BIZEN";
    /// <summary>
    /// The field name and its value differ; lookups go by the value, so any table keyed with this
    /// constant uses the value string.
    /// </summary>
    public static readonly string BOSS_RONIN = "BOSS_SHIZO";
    public static readonly string BOSS_TANGO = "BOSS_TANGO";
    public static readonly string BOSS_KABUKI = "BOSS_KABUKI";
    public static readonly string BOSS_HOJO = "BOSS_HOJO";
    public static readonly string BOSS_GARDEN = "BOSS_GARDEN";
    public static readonly string BOSS_DAIMYO = "BOSS_DAIMYO";
    /// <summary>
    /// The *_TAG constants are shared prefixes, so code can classify a key with Contains or
    /// StartsWith instead of listing every member.
    /// </summary>
    public static readonly string BOSS_TAG = "BOSS_";

    public static readonly string ATTACK_GEISHA_SHADOW = "ATTACK_GEISHA_SHADOW";
    /// <summary>
    /// Declared const rather than static readonly, so unlike their neighbours these two can serve
    /// as switch case labels or attribute arguments.
    /// </summary>
    public const string ATTACK_GEISHA_ATTACK = "ATTACK_GEISHA_ATTACK";
    public const string ATTACK_GEISHA_DECOY = "ATTACK_GEISHA_DECOY";
    public static readonly string ATTACK_GEISHA_TAG = "ATTACK_GEISHA_";

    public static readonly string REWARD_GEISHA_HEAL = "REWARD_GEISHA_HEAL";
    public static readonly string REWARD_GEISHA_SHADOW = "REWARD_GEISHA_SHADOW";
    public static readonly string REWARD_GEISHA_ATTACK = "REWARD_GEISHA_ATTACK";
    public static readonly string REWARD_GEISHA_DECOY = "REWARD_GEISHA_DECOY";
    public static readonly string REWARD_GEISHA_TAG = "REWARD_GEISHA_";

    /// <summary>
    /// Matches both ATTACK_GEISHA_ and REWARD_GEISHA_ keys, and the STORE_OBJECT_ATTACK_GEISHA_
    /// keys too, because it appears inside each of them.
    /// </summary>
    public static readonly string GEISHA_TAG = "_GEISHA_";

    public static readonly string ENEMY_TYPE_STANDARD = "ENEMY_TYPE_STANDARD";
    public static readonly string ENEMY_TYPE_GEISHA = "ENEMY_TYPE_GEISHA";
    public static readonly string ENEMY_TYPE_HAMATCHI = "ENEMY_TYPE_HAMATCHI";
    public static readonly string ENEMY_TYPE_TAG = "ENEMY_TYPE_";

    public static readonly string STORE_ITEM_TYPE_FOOD = "STORE_ITEM_TYPE_FOOD";
    public static readonly string STORE_ITEM_TYPE_MAGIC = "STORE_ITEM_TYPE_MAGIC";
    public static readonly string STORE_ITEM_TYPE_WEAPON = "STORE_ITEM_TYPE_WEAPON";
    public static readonly string STORE_ITEM_TYPE_GEISHA = "STORE_ITEM_TYPE_GEISHA";
    public static readonly string STORE_ITEM_TYPE_CASH = "STORE_ITEM_TYPE_CASH";
    public static readonly string STORE_ITEM_TAG = "STORE_ITEM_TYPE_";

    public static readonly string STORE_OBJECT_ONE_TEA = "STORE_OBJECT_TEA_1";
    public static readonly string STORE_OBJECT_THREE_TEA = "STORE_OBJECT_TEA_3";
    public static readonly string STORE_OBJECT_FIVE_TEA = "STORE_OBJECT_TEA_5";
    public static readonly string STORE_OBJECT_ONE_RICE = "STORE_OBJECT_RICE_1";
    public static readonly string STORE_OBJECT_THREE_RICE = "STORE_OBJECT_RICE_3";
    public static readonly string STORE_OBJECT_FIVE_RICE = "STORE_OBJECT_RICE_5";
    public static readonly string STORE_OBJECT_RAMEN_0 = "STORE_OBJECT_RAMEN_0";
    public static readonly string STORE_OBJECT_RAMEN_1 = "STORE_OBJECT_RAMEN_1";
    public static readonly string STORE_OBJECT_TEA_TAG = "STORE_OBJECT_TEA_";
    public static readonly string STORE_OBJECT_RICE_TAG = "STORE_OBJECT_RICE_";
    public static readonly string STORE_OBJECT_RAMEN_TAG = "STORE_OBJECT_RAMEN_";

    public static readonly string STORE_OBJECT_ELIXER_0 = "STORE_OBJECT_ELIXER_0";
    public static readonly string STORE_OBJECT_ELIXER_1 = "STORE_OBJECT_ELIXER_1";
    public static readonly string STORE_OBJECT_STAR_0 = "STORE_OBJECT_STAR_0";
    public static readonly string STORE_OBJECT_STAR_1 = "STORE_OBJECT_STAR_1";
    public static readonly string STORE_OBJECT_GEISHA_0 = "STORE_OBJECT_GEISHA_0";
    public static readonly string STORE_OBJECT_GEISHA_1 = "STORE_OBJECT_GEISHA_1";
    public static readonly string STORE_OBJECT_EYE_0 = "STORE_OBJECT_EYE_0";
    public static readonly string STORE_OBJECT_EYE_1 = "STORE_OBJECT_EYE_1";

    public static readonly string STORE_OBJECT_SPEED_DEMON = "STORE_OBJECT_SPEED_DEMON";
    public static readonly string STORE_OBJECT_RESURRECTION = "STORE_OBJECT_RESURRECTION";
    public static readonly string STORE_OBJECT_ENDLESS_SHADOW = "STORE_OBJECT_ENDLESS_SHADOW";

    /// <summary>
    /// The value puts POUCH before the weapon word, so it does not share the STORE_OBJECT_SHURIKEN_
    /// prefix of the two numbered shuriken items below; the kunai pouch follows the same pattern.
    /// </summary>
    public static readonly string STORE_OBJECT_SHURIKEN_POUCH = "STORE_OBJECT_POUCH_SHURIKEN";
    public static readonly string STORE_OBJECT_HEAVY_SHURIKEN = "STORE_OBJECT_HEAVY_SHURIKEN";
    public static readonly string STORE_OBJECT_SHURIKEN_0 = "STORE_OBJECT_SHURIKEN_0";
    public static readonly string STORE_OBJECT_SHURIKEN_1 = "STORE_OBJECT_SHURIKEN_1";

    public static readonly string STORE_OBJECT_KUNAI_POUCH = "STORE_OBJECT_POUCH_KUNAI";
    public static readonly string STORE_OBJECT_HEAVY_KUNAI = "STORE_OBJECT_HEAVY_KUNAI";

    public static readonly string STORE_OBJECT_SPECIAL_BOOST_0 = "STORE_OBJECT_SPECIAL_BOOST_0";
    public static readonly string STORE_OBJECT_SPECIAL_BOOST_1 = "STORE_OBJECT_SPECIAL_BOOST_1";

    public static readonly string STORE_OBJECT_ATTACK_GEISHA_SHADOW = "STORE_OBJECT_ATTACK_GEISHA_SHADOW";
    public static readonly string STORE_OBJECT_ATTACK_GEISHA_SHADOW_1 = "STORE_OBJECT_ATTACK_GEISHA_SHADOW_1";
    public static readonly string STORE_OBJECT_ATTACK_GEISHA_ATTACK = "STORE_OBJECT_ATTACK_GEISHA_ATTACK";
    public static readonly string STORE_OBJECT_ATTACK_GEISHA_ATTACK_1 = "STORE_OBJECT_ATTACK_GEISHA_ATTACK_1";
    public static readonly string STORE_OBJECT_ATTACK_GEISHA_DECOY = "STORE_OBJECT_ATTACK_GEISHA_DECOY";
    public static readonly string STORE_OBJECT_ATTACK_GEISHA_DECOY_1 = "STORE_OBJECT_ATTACK_GEISHA_DECOY_1";

    public static readonly string STORE_OBJECT_CURRENCY_GOLD_0 = "STORE_OBJECT_CURRENCY_GOLD_0";
    public static readonly string STORE_OBJECT_CURRENCY_GOLD_1 = "STORE_OBJECT_CURRENCY_GOLD_1";
    public static readonly string STORE_OBJECT_CURRENCY_GOLD_2 = "STORE_OBJECT_CURRENCY_GOLD_2";
    public static readonly string STORE_OBJECT_CURRENCY_GOLD_3 = "STORE_OBJECT_CURRENCY_GOLD_3";
    public static readonly string STORE_OBJECT_CURRENCY_GOLD_4 = "STORE_OBJECT_CURRENCY_GOLD_4";
    public static readonly string STORE_OBJECT_CURRENCY_GOLD_5 = "STORE_OBJECT_CURRENCY_GOLD_5";
    public static readonly string STORE_OBJECT_CURRENCY_GOLD_6 = "STORE_OBJECT_CURRENCY_GOLD_6";

    public static readonly string STORE_OBJECT_CURRENCY_KOKU_0 = "STORE_OBJECT_CURRENCY_KOKU_0";
    public static readonly string STORE_OBJECT_CURRENCY_KOKU_1 = "STORE_OBJECT_CURRENCY_KOKU_1";
    public static readonly string STORE_OBJECT_CURRENCY_KOKU_2 = "STORE_OBJECT_CURRENCY_KOKU_2";
    public static readonly string STORE_OBJECT_CURRENCY_KOKU_3 = "STORE_OBJECT_CURRENCY_KOKU_3";
    public static readonly string STORE_OBJECT_CURRENCY_KOKU_4 = "STORE_OBJECT_CURRENCY_KOKU_4";
    public static readonly string STORE_OBJECT_CURRENCY_KOKU_5 = "STORE_OBJECT_CURRENCY_KOKU_5";
    public static readonly string STORE_OBJECT_CURRENCY_KOKU_6 = "STORE_OBJECT_CURRENCY_KOKU_6";

    public static readonly string INVENTORY_SLOT_0 = "INVENTORY_SLOT_0";
    public static readonly string INVENTORY_SLOT_1 = "INVENTORY_SLOT_1";
    public static readonly string INVENTORY_SLOT_2 = "INVENTORY_SLOT_2";
    public static readonly string INVENTORY_SLOT_3 = "INVENTORY_SLOT_3";
    public static readonly string INVENTORY_SLOT_4 = "INVENTORY_SLOT_4";
    public static readonly string INVENTORY_SLOT_5 = "INVENTORY_SLOT_5";
    public static readonly string INVENTORY_SLOT_TAG = "INVENTORY_SLOT_";

    public static readonly string INVENTORY_SHURIKEN_SLOT_0 = "INVENTORY_SHURIKEN_SLOT_0";
    public static readonly string INVENTORY_SHURIKEN_SLOT_1 = "INVENTORY_SHURIKEN_SLOT_1";
    public static readonly string INVENTORY_SHURIKEN_SLOT_TAG = "INVENTORY_SHURIKEN_SLOT_";

    public static readonly string CAMPAIGN_LEVEL_HARBOUR = "CAMPAIGN_LEVEL_HARBOUR";
    public static readonly string CAMPAIGN_LEVEL_FOREST = "CAMPAIGN_LEVEL_FOREST";
    public static readonly string CAMPAIGN_LEVEL_ROADWAY = "CAMPAIGN_LEVEL_ROADWAY";
    public static readonly string CAMPAIGN_LEVEL_CEMETERY = "CAMPAIGN_LEVEL_CEMETERY";
    public static readonly string CAMPAIGN_LEVEL_DOJO = "CAMPAIGN_LEVEL_DOJO";
    public static readonly string CAMPAIGN_LEVEL_MARKET = "CAMPAIGN_LEVEL_MARKET";
    public static readonly string CAMPAIGN_LEVEL_THEATRE = "CAMPAIGN_LEVEL_THEATRE";
    public static readonly string CAMPAIGN_LEVEL_GARDEN = "CAMPAIGN_LEVEL_GARDEN";
    public static readonly string CAMPAIGN_LEVEL_CASTLE = "CAMPAIGN_LEVEL_CASTLE";
    public static readonly string CAMPAIGN_LEVEL_TAG = "CAMPAIGN_LEVEL_";

    /// <summary>
    /// As with BOSS_RONIN, several arena field names differ from their values; each value ends in
    /// the location word that GetCurrentArenaLevel extracts.
    /// </summary>
    public static readonly string ARENA_LEVEL_BAMBOOZLED = "ARENA_LEVEL_FOREST";
    public static readonly string ARENA_LEVEL_RONIN = "ARENA_LEVEL_ROADWAY";
    public static readonly string ARENA_LEVEL_WALKER = "ARENA_LEVEL_CEMETERY";
    public static readonly string ARENA_LEVEL_GARDENS = "ARENA_LEVEL_GARDENS";
    public static readonly string ARENA_LEVEL_SHORES = "ARENA_LEVEL_HARBOUR";
    public static readonly string ARENA_LEVEL_SUPERARENA = "ARENA_LEVEL_SUPERARENA";
    public static readonly string ARENA_LEVEL_TAG = "ARENA_LEVEL_";

    public static readonly string CHARACTER_STAT_DAMAGE = "CHARACTER_STAT_DAMAGE";
    public static readonly string CHARACTER_STAT_ARMOUR = "CHARACTER_STAT_ARMOUR";
    public static readonly string CHARACTER_STAT_ATTACK_TIME = "CHARACTER_STAT_ATTACK_TIME";
    public static readonly string CHARACTER_STAT_HEALTH = "CHARACTER_STAT_HEALTH";
    public static readonly string CHARACTER_STAT_RECOVERY = "CHARACTER_STAT_RECOVERY";
    public static readonly string CHARACTER_STAT_SPEED = "CHARACTER_STAT_SPEED";

    public static readonly string MAIN_MENU_SCREEN = "MenuSystem";
    public static readonly string LOAD_SCREEN = "LOAD_SCREEN";
    public static readonly string COMIC_SCREEN = "COMIC_SCREEN";
    public static readonly string EXTRACT_SCREEN = "EXTRACT_SCREEN";
    /// <summary>
    /// Starts with CAMPAIGN_LEVEL_HARBOUR, so substring checks such as GetNextLevel and
    /// GetLevelStringTag treat it as that level.
    /// </summary>
    public static readonly string TUTORIAL_GAMEPLAY_SCREEN = "CAMPAIGN_LEVEL_HARBOUR_TUTORIAL";
    public static readonly string TUTORIAL_MENU_SCREEN = "MENU_TUTORIAL";
    public static readonly string DEVICE_CONFIRMATION = "DEVICE_CONFIRMATION";

    public static readonly string SPECIAL_STAT_SHURIKEN_KILLS = "SPECIAL_STAT_SHURIKEN_KILLS";
    public static readonly string SPECIAL_STAT_KUNAI_KILLS = "SPECIAL_STAT_KUNAI_KILLS";
    public static readonly string SPECIAL_STAT_10_COMBO_KILLS = "SPECIAL_STAT_10_COMBO_KILLS";
    public static readonly string SPECIAL_STAT_5_COMBO_KILLS = "SPECIAL_STAT_5_COMBO_KILLS";
    public static readonly string SPECIAL_STAT_GEISHAS_RESCUED = "SPECIAL_STAT_GEISHAS_RESCUED";
    public static readonly string SPECIAL_STAT_GEISHAS_USED = "SPECIAL_STAT_GEISHAS_USED";
    public static readonly string SPECIAL_STAT_KILLED_BY = "SPECIAL_STAT_KILLED_BY";
    public static readonly string SPECIAL_STAT_ATTACK_GEISHA_KILLS = "SPECIAL_STAT_ATTACK_GEISHA_KILLS";
    public static readonly string SPECIAL_STAT_SHADOW_GEISHA_KILLS = "SPECIAL_STAT_SHADOW_GEISHA_KILLS";
    public static readonly string SPECIAL_STAT_BOSS_ACTIVATED = "SPECIAL_STAT_BOSS_ACTIVATED";
    public static readonly string SPECIAL_STAT_TAG = "SPECIAL_STAT_";

    public static readonly string CHALLENGE_TYPE_SHURIKEN_KILLS = "CHALLENGE_TYPE_SHURIKEN_KILLS";
    public static readonly string CHALLENGE_TYPE_KUNAI_KILLS = "CHALLENGE_TYPE_KUNAI_KILLS";
    public static readonly string CHALLENGE_TYPE_5_COMBO_KILLS = "CHALLENGE_TYPE_5_COMBO_KILLS";
    public static readonly string CHALLENGE_TYPE_TAG = "CHALLENGE_TYPE_";

    /// <summary>
    /// Leaderboard identifiers; ArenaLevel.lbName carries such ids, and GetLeaderboardID returns
    /// them.
    /// </summary>
    public static readonly string LB_HARBOUR = "com.lordaDex.fingerninjas.lb.harbour";
    public static readonly string LB_FOREST = "com.lordaDex.fingerninjas.lb.forest";
    public static readonly string LB_ROADWAY = "com.lordaDex.fingerninjas.lb.roadway";
    public static readonly string LB_CEMETERY = "com.lordaDex.fingerninjas.lb.cemetery";

    /// <summary>
    /// Cached single instance, filled on the first GetInstance call and returned on every later
    /// call.
    /// </summary>
    static GameConfig instance = null;

    /// <summary>
    /// Records keyed by the MAIN_CHARACTER_ constants; each record's baseStats feed
    /// GetMainCharacterStat.
    /// </summary>
    public Dictionary<string, MainCharacter> mainCharacters = new Dictionary<string, MainCharacter>();

    public Dictionary<string, Boss> bosses = new Dictionary<string, Boss>();
    public Dictionary<string, Geisha> geishas = new Dictionary<string, Geisha>();
    public Dictionary<string, Enemy> enemies = new Dictionary<string, Enemy>();
    public Dictionary<string, StoreObject> storeObjects = new Dictionary<string, StoreObject>();
    public Dictionary<string, InventorySlot> slots = new Dictionary<string, InventorySlot>();

    public Dictionary<string, ZObject> attributeDescriptions = new Dictionary<string, ZObject>();

    public Dictionary<string, CampaignLevel> campaignLevels = new Dictionary<string, CampaignLevel>();
    public Dictionary<string, ArenaLevel> arenaLevels = new Dictionary<string, ArenaLevel>();
    /// <summary>
    /// Number of sublevels per campaign level; the enemy-count methods divide by it, so a zero
    /// entry would throw DivideByZeroException.
    /// </summary>
    public Dictionary<string, int> campaignSublevelCounts = new Dictionary<string, int>();

    public Dictionary<string, string[]> loadingScreenMessages = new Dictionary<string, string[]>();

    public Dictionary<string, float> cameraAngles = new Dictionary<string, float>();
    public Dictionary<string, float> playerAngles = new Dictionary<string, float>();

    public HashSet<string> easySkipLevels = new HashSet<string>();

    /// <summary>
    /// Ordered campaign level keys; GetNextLevel returns the element after a match, so this order
    /// is the play order those methods assume.
    /// </summary>
    public string[] campaignLevelOrder;

    /// <summary>
    /// Per-level table from enemy-type key to a number; only keys containing ENEMY_TYPE_ count as
    /// non-boss, so other keys in the same table are skipped by the sums.
    /// </summary>
    public Dictionary<string, Dictionary<string, int>> levelEnemyPools = new Dictionary<string, Dictionary<string, int>>();
    /// <summary>
    /// Per-level table of enemy totals across all sublevels of a level; GetSubLevelNonBossCount
    /// divides by the sublevel count to get a per-sublevel figure.
    /// </summary>
    public Dictionary<string, Dictionary<string, int>> levelEnemyCounts = new Dictionary<string, Dictionary<string, int>>();

    public int[] comicPageCounts;
    public string[] rewardGeishaRewards;

    /// <summary>
    /// Base for every record, giving each a name and description.
    /// </summary>
    public class ZObject {
        public string name;
        public string description;
    }

    public class Challenge : ZObject {
        public int[] goal;
        public string[] reward;
    }

    public class CampaignLevel : ZObject {
        /// <summary>
        /// Created with three null entries; the array holds references only until something assigns
        /// challenges into them.
        /// </summary>
        public Challenge[] challenges = new Challenge[3];
        public int rewardEvilKoku;
        public int rewardEvilGold;
        public int rewardNormalKoku;
        public int rewardNormalGold;
        public int rewardEasyKoku;
        public int rewardEasyGold;
        public string freeItemName;

        // Added 'Discount' functionality
        public List<Discount> discountItems;

        public string freeItemDescription;
        public string discountItemDescription;

        public int ninjaSlotAllow;
    }

    public class Discount
    {
        public string name;

        public float newPrice;

        public string itemId;

        public float discountPercent;
    }

    public class ArenaLevel : ZObject {
        /// <summary>
        /// One set of enemy keys per wave, kept parallel with headcounts by index.
        /// </summary>
        public HashSet<string>[] waveEnemies;
        public int[] headcounts;
        public int bossThreshold;
        public int ninjaSlotAllow;
        public string lbName;
    }

    public class BasicCharacter : ZObject {
        public string[] modelNames;
        public float radius;
        public float height;
    }

    public class Character : BasicCharacter {
        public float health;
        public float movementSpeed;
        public float damage;
        public float acceleration;
        public float angularSpeed;
        public float preDamageCooldown;
        public float postDamageCooldown;
        public float colorR;
        public float colorG;
        public float colorB;
        public float attackRange;
    }

    public class MainCharacter : Character {
        /// <summary>
        /// Static, so one value is shared by every main character rather than stored per record.
        /// </summary>
        public static float attackDecayRate = 1f;
        public float specialRange;
        /// <summary>
        /// Keyed by the CHARACTER_STAT_ constants; these values are the full, level-2 stats that
        /// GetMainCharacterStat scales down.
        /// </summary>
        public Dictionary<string, float> baseStats = new Dictionary<string, float>();
    }

    public class MainCharacterStatMultiplier {
        public float[] level;
    }

    public class Boss : Character {
        public string controlName;
        public float introWalkDelay;
        public float specialDamage;
        public float armour;
        public float attackSpeedMulti;
    }

    public class Enemy : Character {
        public int kokuValue;
        public float visionRange;
        public float angle;

        public float wanderDistance;
        public float walkAnimationSpeed;
    }

    public class Geisha : Character {
        public string storeObjectType;
        public float lifeTime;
    }

    public class StoreObject : ZObject {
        public bool consumable;
        public bool isDuplicateAllowed;
        public bool useGold;
        public float priceTier;
        public int levelUnlock;
        public int goldUnlock;
        public string shortDescribtion;
        public bool multiuse;
        public bool passive;
        public bool oneTimePurchase;
        public string itemType;
    }

    public class InventorySlot : ZObject {
        public int price;
        public bool useGold;
    }

    /// <summary>
    /// Loads the config on first use and then returns the cached object. If the first read throws
    /// anything, the catch logs and reads again with the second argument set to true; an exception
    /// from that second read propagates to the caller and leaves instance null, so the next call
    /// tries again.
    /// </summary>
    public static GameConfig GetInstance() {

        if (instance == null) {
            try {
                instance = FileUtility.ReadEncrypted<GameConfig>(FileUtility.FileType.GameConfig, false);
            } catch {
                Debug.Log("Other exception caught. Loading internal GameConfig file.");

                //deserialize from encrypted end game
                instance = FileUtility.ReadEncrypted<GameConfig>(FileUtility.FileType.GameConfig, true);

            }

        }
        return instance;
    }

    /// <summary>
    /// Returns the base stat scaled by the player's upgrade level. Example: base health 200 at
    /// upgrade level 1 gives 200 × 0.75 = 150.
    /// </summary>
    public float GetMainCharacterStat(string characterKey, string statisticKey) {

        // Sits outside the try, so an unknown character or stat key here throws instead of falling
        // back to zero.
        int upgradeLevel = PlayerProgress.GetInstance().GetCharacterStatLevel(characterKey).statLevel[statisticKey];

        float multiplier = GetMainCharacterStatMultiplier(upgradeLevel);

        float baseStat = 0;
        try {
            // A missing character or stat in the config is logged and leaves baseStat at 0, so the
            // method returns 0 rather than throwing.
            baseStat = mainCharacters[characterKey].baseStats[statisticKey];
        } catch (KeyNotFoundException e) {
            Debug.Log(e.Message);
        }

        return baseStat * multiplier;
    }

    public int GetMainCharacterStatLevel(string characterKey, string statisticKey) {
        return PlayerProgress.GetInstance().GetCharacterStatLevel(characterKey).statLevel[statisticKey];
    }

    /// <summary>
    /// Maps upgrade levels 0, 1 and 2 to 0.5, 0.75 and 1.0; any other level, negative or above 2,
    /// matches no case and yields 0, which zeroes the stat.
    /// </summary>
    public float GetMainCharacterStatMultiplier(int level) {
        float multiplier = 0;
        switch (level) {
            case 0:
                multiplier = 0.5f;
                break;
            case 1:
                multiplier = 0.75f;
                break;
            case 2:
                multiplier = 1.0f;
                break;
        }
        return multiplier;
    }

    /// <summary>
    /// Returns the unscaled base stat, which equals the result of GetMainCharacterStat at level 2
    /// because that multiplier is 1.0.
    /// </summary>
    public float GetMainCharacterStatMax(string characterKey, string statisticKey) {
        return mainCharacters[characterKey].baseStats[statisticKey];
    }

    /// <summary>
    /// Walks every skinned mesh renderer under modelRoot and toggles its enabled flag. The Menu and
    /// eyeball meshes show only outside gameplay, the Game mesh only in gameplay, and names
    /// matching the armour or weapon patterns show only when their level equals the requested one.
    /// Renderers matching none of these names keep their current state.
    /// </summary>
    public void SetMainCharacterModel(ref GameObject modelRoot, bool gameplay, int armourLevel, int weaponlevel) {
        SkinnedMeshRenderer[] players = modelRoot.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer player in players) {
            //to define in game
            if (gameplay) {
                // The eyeball meshes follow the Menu mesh, so they are hidden whenever the
                // gameplay mesh is shown.
                if (player.name == "Menu" || player.name == "LEyeBallGeo" || player.name == "REyeBallGeo") {
                    player.enabled = false;
                } else if (player.name == "Game") {
                    player.enabled = true;
                }
                //to define in menus
            } else {
                if (player.name == "Menu" || player.name == "LEyeBallGeo" || player.name == "REyeBallGeo") {
                    player.enabled = true;
                } else if (player.name == "Game") {
                    player.enabled = false;
                }
            }

            //enable armour and weapon components accordingly
            if (Regex.IsMatch(player.name, "Armour[0-9]+")) {
                // IsMatch is unanchored, so any name containing Armour followed by digits
                // qualifies; only the final character is parsed, so Armour2 is compared with
                // armourLevel 2.
                if (int.Parse(player.name.Substring(player.name.Length - 1)) == armourLevel) {
                    player.enabled = true;
                } else {
                    player.enabled = false;
                }
            } else if (Regex.IsMatch(player.name, "Weapon[0-9]+")) {
                // The same last-character rule picks the one Weapon mesh whose trailing digit
                // equals weaponlevel and hides the others.
                if (int.Parse(player.name.Substring(player.name.Length - 1)) == weaponlevel) {
                    player.enabled = true;
                } else {
                    player.enabled = false;
                }
            }

        }
    }

    public void SetMainCharacterModel(ref GameObject modelRoot, bool gameplay, Dictionary<string, int> statLevels) {

        // The armour level comes from the ARMOUR stat and the weapon level from the DAMAGE stat;
        // both keys must be present or the lookup throws.
        SetMainCharacterModel(ref modelRoot, gameplay, statLevels[CHARACTER_STAT_ARMOUR], statLevels[CHARACTER_STAT_DAMAGE]);

    }

    /// <summary>
    /// Finds the first order entry that the given name contains and returns the entry after it. A
    /// sublevel name such as a campaign key followed by a suffix still matches its base key. The
    /// last level, or a name matching nothing, returns null.
    /// </summary>
    public string GetNextLevel(string currentLevelName) {
        for (int i = 0; i < campaignLevelOrder.Count(); i++) {
            if (currentLevelName.Contains(campaignLevelOrder[i]) && i < campaignLevelOrder.Count() - 1) {
                return campaignLevelOrder[i + 1];
            }
        }
        return null;
    }

    public int GetLevelIndex() {
        return GetLevelIndex(PlayerProgress.GetInstance().currentLevelName);
    }

    /// <summary>
    /// The containment runs the other way from GetNextLevel: the order entry must contain
    /// levelName, so a short fragment matches the first entry holding it, and a longer sublevel
    /// name does not match. Returns -1 when nothing matches.
    /// </summary>
    public int GetLevelIndex(string levelName) {
        for (int i = 0; i < campaignLevelOrder.Length; i++) {
            if (campaignLevelOrder[i].Contains(levelName)) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Direct dictionary lookup; an unknown arena key throws KeyNotFoundException.
    /// </summary>
    public string GetLeaderboardID(string levelname) {
        return arenaLevels[levelname].lbName;
    }

    /// <summary>
    /// Rebuilds the arena key from the third underscore-separated token. Example:
    /// ARENA_LEVEL_FOREST_2 splits into ARENA, LEVEL, FOREST, 2 and yields ARENA_LEVEL_FOREST; a
    /// name with fewer than three tokens throws IndexOutOfRangeException.
    /// </summary>
    public string GetCurrentArenaLevel(string currentLevelName) {
        return ARENA_LEVEL_TAG + currentLevelName.Split('_')[2];
    }

    /// <summary>
    /// Same match direction as GetNextLevel, but it returns the matching base key itself, or an
    /// empty string when none matches.
    /// </summary>
    public string GetLevelStringTag(string levelName) {
        for (int i = 0; i < campaignLevelOrder.Count(); i++) {
            if (levelName.Contains(campaignLevelOrder[i])) {
                return campaignLevelOrder[i];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Multiplies the per-sublevel count by the number of sublevels. For a campaign level, the
    /// difficulty bonus is added before this multiplication, so it is multiplied too. Example: 110
    /// per sublevel across 3 sublevels gives 330.
    /// </summary>
    public int GetTotalLevelEnemyCounts(string level) {
        return GetSubLevelNonBossCount(level) * campaignSublevelCounts[level];
    }

    /// <summary>
    /// Sums the pool numbers of non-boss enemy types for a level; an unknown level throws
    /// KeyNotFoundException.
    /// </summary>
    public int GetSubLevelNonBossPoolCount(string level) {
        int output = 0;
        foreach (string enemyType in levelEnemyPools[level].Keys) {
            if (enemyType.Contains(GameConfig.ENEMY_TYPE_TAG)) {
                output += levelEnemyPools[level][enemyType];
            }
        }
        return output;
    }
    /// <summary>
    /// Sums non-boss enemy counts for the level. Campaign levels then divide by sublevel count with
    /// integer division and add 40 at difficulty 1 or 80 at difficulty 2. Example: counts 60 and 30
    /// total 90; 3 sublevels give 30; difficulty 2 gives 110. Other difficulties, and non-campaign
    /// levels, add nothing.
    /// </summary>
    public int GetSubLevelNonBossCount(string level) {
        int output = 0;
        // Logs the level name on every call.
        Debug.Log(level);
        foreach (string enemyType in levelEnemyCounts[level].Keys) {
            if (enemyType.Contains(GameConfig.ENEMY_TYPE_TAG)) {
                output += levelEnemyCounts[level][enemyType];
            }
        }

        if (level.Contains(GameConfig.CAMPAIGN_LEVEL_TAG)) {
            // Integer division drops any remainder, so 100 enemies over 3 sublevels gives 33.
            output /= campaignSublevelCounts[level];

            // Reads the difficulty from PlayerProgress at call time, so the same level returns
            // different counts once the difficulty changes.
            switch (PlayerProgress.GetInstance().currentLevelDifficulty) {
                case 1:
                    output += 40;
                    break;
                case 2:
                    output += 80;
                    break;
            }
        }

        return output;

    }

    /// <summary>
    /// Counts how many distinct non-boss enemy types the level's pool lists, regardless of their
    /// numbers.
    /// </summary>
    public int GetNonBossTypeCount(string level) {
        int output = 0;
        foreach (string enemyType in levelEnemyPools[level].Keys) {
            if (enemyType.Contains(GameConfig.ENEMY_TYPE_TAG)) {
                output += 1;
            }
        }
        return output;
    }

    /// <summary>
    /// Divides the total back by the sublevel count, so it normally returns the same figure as
    /// GetSubLevelNonBossCount, apart from integer rounding. Example: 330 / 3 = 110.
    /// </summary>
    public int GetTotalSubLevelEnemyCount(string level) {
        return GetTotalLevelEnemyCounts(level) / campaignSublevelCounts[level];
    }

    /// <summary>
    /// Raw pool entry for one enemy type; both the level and the type must be present or the lookup
    /// throws.
    /// </summary>
    public int GetSubLevelEnemyPoolCount(string level, string enemyType) {
        return levelEnemyPools[level][enemyType];
    }

    /// <summary>
    /// Looks up the current level name among the arena levels, so it throws KeyNotFoundException
    /// when the player is in a campaign level.
    /// </summary>
    public int GetBossThreshold() {
        return arenaLevels[PlayerProgress.GetInstance().currentLevelName].bossThreshold;
    }

    /// <summary>
    /// Joins the pieces in the fixed order listed and returns the result reversed character by
    /// character. Changing the order of the pieces or removing the reversal changes the returned
    /// value. Example: pieces "ab" then "cd" join to "abcd" and come back as "dcba".
    /// </summary>
    public string GoogleKey() {
        // first part    
        string encodes = "YEK_ESNECIL_YALP_ELGOOG_RUOY";

        // second part
        string first = "";

        // third part
        string second = "";

        // fourth part
        string third = "";

        // fifth part
        string fourth = "";

        // sixth part
        string fifth = "";

        // seventh part
        string sixth = "";


        string other = "";


        string bl = "";

        // Concatenation happens before reversal, so the last piece ends up at the front of the
        // result.
        char[] arrayChar = (encodes + first + second + third + fourth + fifth + sixth + other + bl).ToCharArray();

        Array.Reverse(arrayChar);

        return new string(arrayChar);

    }


}
