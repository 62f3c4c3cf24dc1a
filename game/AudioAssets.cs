/*
 * Loads named sound-effect clips into one shared dictionary and returns them by name. The single
 * instance is created on first use of Instance. LoadAssets starts a fresh dictionary and fills it
 * through five loaders: character clips for the selected main and arena characters, geisha clips,
 * zombie clips, boss clips chosen by the current level name, and shared clips. Each clip is
 * fetched by LoadClipByPlatform from BundleHolder's audio bundle when one is set, otherwise from
 * ResourceLoader. GetClip turns any lookup failure into null, and UnloadAssets releases every
 * stored clip and empties the dictionary until the next load.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioAssets
{
	/// <summary>
	/// Backing field for Instance. It is null until the first access, and no shown code sets it
	/// back to null, so every caller shares one instance for the rest of the run.
	/// </summary>
	private static AudioAssets instance;

	/// <summary>
	/// Maps a clip name to its clip. It is null until LoadAssets runs, and empty but non-null
	/// after UnloadAssets.
	/// </summary>
	private Dictionary<string, AudioClip> clips;

	/// <summary>
	/// GetFullName puts this prefix in front of each clip name without adding a separator, so the
	/// trailing slash is part of every asset path.
	/// </summary>
	private static readonly string PATH = "Audio/Effects/";

	/// <summary>
	/// Each value is both the dictionary key and the asset name under PATH.
	/// </summary>
	public static readonly string AKIATTACK1 = "AKIATTACK1";

	public static readonly string AKIATTACK2 = "AKIATTACK2";

	public static readonly string AKIATTACK3 = "AKIATTACK3";

	public static readonly string AKIATTACK4 = "AKIATTACK4";

	public static readonly string AKIATTACK5 = "AKIATTACK5";

	public static readonly string AKIWHOOSH3 = "AKIWHOOSH3";

	public static readonly string AKIFLURRY_ATTACK_LO = "AKIFLURRY_ATTACK_LO";

	public static readonly string AKIOUCH = "AKIOUCH";

	public static readonly string AKIOUCH2 = "AKIOUCH2";

	public static readonly string AKISHURIKEN = "AKISHURIKEN";

	public static readonly string AKISPECIALATTACK = "AKISPECIALATTACK";

	public static readonly string AKISPIN_ATTACK_5_LOW = "AKISPIN_ATTACK_5_LOW";

	public static readonly string AKIWHOOSH1 = "AKIWHOOSH1";

	public static readonly string AKIWHOOSH2 = "AKIWHOOSH2";

	/// <summary>
	/// The BFBOSS_DEATH and BFBOSS_ROAR clips are loaded only when the level is
	/// CAMPAIGN_LEVEL_FOREST or ARENA_LEVEL_FOREST, and BFBOSS_WEAPON only on those levels too. On
	/// any other level, GetClip logs and returns null for them.
	/// </summary>
	public static readonly string BFBOSS_DEATH = "BFBOSS_DEATH";

	public static readonly string BFBOSS_ROAR = "BFBOSS_ROAR";

	public static readonly string BFBOSS_WEAPON = "BFBOSS_WEAPON";

	/// <summary>
	/// All four BOSSWHOOSH clips are added at the end of LoadBossAudio whatever the level name is,
	/// including a null level name.
	/// </summary>
	public static readonly string BOSSWHOOSHFAST = "BOSSWHOOSHFAST";

	public static readonly string BOSSWHOOSHMED = "BOSSWHOOSHMED";

	public static readonly string BOSSWHOOSHSLOW = "BOSSWHOOSHSLOW";

	public static readonly string BOSSWHOOSHVERYSLOW = "BOSSWHOOSHVERYSLOW";

	/// <summary>
	/// BRBOSS_DEATH and BRBOSS_ROAR are loaded only for the two ROADWAY level names. BRBOSS_WEAPON
	/// is in the shared tail of LoadBossAudio, so it is present on every level.
	/// </summary>
	public static readonly string BRBOSS_DEATH = "BRBOSS_DEATH";

	public static readonly string BRBOSS_ROAR = "BRBOSS_ROAR";

	public static readonly string BRBOSS_WEAPON = "BRBOSS_WEAPON";

	public static readonly string DECOYENTRANCE = "DECOYENTRANCE";

	public static readonly string FEMALE_ZOMBIE_1 = "FEMALE_ZOMBIE_1";

	public static readonly string FEMALE_ZOMBIE_2 = "FEMALE_ZOMBIE_2";

	public static readonly string FEMALE_ZOMBIE_3 = "FEMALE_ZOMBIE_3";

	public static readonly string FNWEAPON_SAMURAIARMOR1 = "FNWEAPON_SAMURAIARMOR1";

	public static readonly string FNWEAPON_SAMURAIARMOR2 = "FNWEAPON_SAMURAIARMOR2";

	public static readonly string FNWEAPON_SAMURAIARMOR3 = "FNWEAPON_SAMURAIARMOR3";

	public static readonly string FOOT_ARMOUR_L = "FOOT_ARMOUR_L";

	public static readonly string FOOT_ARMOUR_R = "FOOT_ARMOUR_R";

	public static readonly string FOOT_HEAVY_L = "FOOT_HEAVY_L";

	public static readonly string FOOT_HEAVY_R = "FOOT_HEAVY_R";

	public static readonly string FOOT_LIGHT_L = "FOOT_LIGHT_L";

	public static readonly string FOOT_LIGHT_R = "FOOT_LIGHT_R";

	public static readonly string FOOT_MED_L = "FOOT_MED_L";

	public static readonly string FOOT_MED_R = "FOOT_MED_R";

	/// <summary>
	/// HHBOSS clips are loaded only for CAMPAIGN_LEVEL_HARBOUR and ARENA_LEVEL_HARBOUR.
	/// </summary>
	public static readonly string HHBOSS_DEATH = "HHBOSS_DEATH";

	public static readonly string HHBOSS_ROAR = "HHBOSS_ROAR";

	public static readonly string JINATTACK1 = "JINATTACK1";

	public static readonly string JINATTACK2 = "JINATTACK2";

	public static readonly string JINATTACK3 = "JINATTACK3";

	public static readonly string JINATTACK4 = "JINATTACK4";

	public static readonly string JINATTACK5 = "JINATTACK5";

	public static readonly string JINNUNCHUCK = "JINNUNCHUCK";

	public static readonly string JINOUCH = "JINOUCH";

	public static readonly string JINOUCH2 = "JINOUCH2";

	public static readonly string JINSHURIKEN = "JINSHURIKEN";

	public static readonly string JINSPECIALATTACK = "JINSPECIALATTACK";

	public static readonly string KAGEATACK1 = "KAGEATACK1";

	public static readonly string KAGEATACK2 = "KAGEATACK2";

	public static readonly string KAGEATACK3 = "KAGEATACK3";

	public static readonly string KAGEATACK4 = "KAGEATACK4";

	public static readonly string KAGEATACK5 = "KAGEATACK5";

	public static readonly string KAGEOUCH = "KAGEOUCH";

	public static readonly string KAGEOUCH2 = "KAGEOUCH2";

	public static readonly string KAGESHURIKEN = "KAGESHURIKEN";

	public static readonly string KAGESPECIALATTACK = "KAGESPECIALATTACK";

	public static readonly string MAEATTACK1 = "MAEATTACK1";

	public static readonly string MAEATTACK2 = "MAEATTACK2";

	public static readonly string MAEATTACK3 = "MAEATTACK3";

	public static readonly string MAEATTACK4 = "MAEATTACK4";

	public static readonly string MAEATTACK5 = "MAEATTACK5";

	public static readonly string MAE_WOOSH3 = "MAE_WOOSH3";

	public static readonly string MAEFLURRY_ATTACK_HI = "MAEFLURRY_ATTACK_HI";

	public static readonly string MAEOUCH = "MAEOUCH";

	public static readonly string MAEOUCH2 = "MAEOUCH2";

	public static readonly string MAESHURIKEN = "MAESHURIKEN";

	public static readonly string MAESPECIALATTACK = "MAESPECIALATTACK";

	public static readonly string MAESPIN_ATTACK_5_HI = "MAESPIN_ATTACK_5_HI";

	public static readonly string MAE_WOOSH1 = "MAE_WOOSH1";

	public static readonly string MAE_WOOSH2 = "MAE_WOOSH2";

	public static readonly string RYUATTACK1 = "RYUATTACK1";

	public static readonly string RYUATTACK2 = "RYUATTACK2";

	public static readonly string RYUATTACK3 = "RYUATTACK3";

	public static readonly string RYUATTACK4 = "RYUATTACK4";

	public static readonly string RYUATTACK5 = "RYUATTACK5";

	public static readonly string RYUOUCH = "RYUOUCH";

	public static readonly string RYUOUCH2 = "RYUOUCH2";

	public static readonly string RYUSHURIKEN = "RYUSHURIKEN";

	public static readonly string RYUSPECIALATTCK = "RYUSPECIALATTCK";

	/// <summary>
	/// The five RYU_JIN_KAGE clips are written by the RYU, JIN, KAGE, SATO and KEIKO cases of
	/// LoadCharacterAudio. The indexer is used there, so when two of those characters are selected
	/// together, the second write replaces the first instead of throwing.
	/// </summary>
	public static readonly string RYU_JIN_KAGE_FLURRY_ATTACK_MED = "RYU_JIN_KAGE_FLURRY_ATTACK_MED";

	public static readonly string RYU_JIN_KAGE_HOOSH_1 = "RYU_JIN_KAGE_HOOSH_1";

	public static readonly string RYU_JIN_KAGE_SPIN_ATTACK_5_MED = "RYU_JIN_KAGE_SPIN_ATTACK_5_MED";

	public static readonly string RYU_JIN_KAGE_WHOOSH_2 = "RYU_JIN_KAGE_WHOOSH_2";

	public static readonly string RYU_JIN_KAGE_WHOOSH_3 = "RYU_JIN_KAGE_WHOOSH_3";

	/// <summary>
	/// SCBOSS_CRASH, ROLL, STEP1, STEP2 and ROAR come only with the CEMETERY levels. SCBOSS_DEATH
	/// also comes with the MARKET and THEATRE levels, and SCBOSS_OUCH and SCBOSS_SMASH are loaded
	/// on every level.
	/// </summary>
	public static readonly string SCBOSS_CRASH = "SCBOSS_CRASH";

	public static readonly string SCBOSS_DEATH = "SCBOSS_DEATH";

	public static readonly string SCBOSS_OUCH = "SCBOSS_OUCH";

	public static readonly string SCBOSS_ROAR = "SCBOSS_ROAR";

	public static readonly string SCBOSS_ROLL = "SCBOSS_ROLL";

	public static readonly string SCBOSS_SMASH = "SCBOSS_SMASH";

	public static readonly string SCBOSS_STEP1 = "SCBOSS_STEP1";

	public static readonly string SCBOSS_STEP2 = "SCBOSS_STEP2";

	/// <summary>
	/// SPECIAL_ATTACK, WEAPON_SHURIKEN and BLAST are written after the character switch on every
	/// LoadCharacterAudio call, so they are present even when no character case matches.
	/// </summary>
	public static readonly string SPECIAL_ATTACK = "SPECIAL_ATTACK";

	public static readonly string WEAPON_SHURIKEN = "WEAPON_SHURIKEN";

	public static readonly string ZOMBIEDEATH = "ZOMBIEDEATH";

	public static readonly string ZOMBIEEATING = "ZOMBIEEATING";

	public static readonly string ZOMBIEEATING2 = "ZOMBIEEATING2";

	public static readonly string ZOMBIEEATING3 = "ZOMBIEEATING3";

	public static readonly string ZOMBIEFASTDASH1 = "ZOMBIEFASTDASH1";

	public static readonly string ZOMBIEKABUKIZ = "ZOMBIEKABUKIZ";

	public static readonly string ZOMBIESOUNDS1 = "ZOMBIESOUNDS1";

	public static readonly string ZOMBIESOUNDS2 = "ZOMBIESOUNDS2";

	public static readonly string ZOMBIESOUNDS3 = "ZOMBIESOUNDS3";

	public static readonly string ZOMBIESOUNDS5 = "ZOMBIESOUNDS5";

	public static readonly string ZOMBIESOUNDSBG = "ZOMBIESOUNDSBG";

	public static readonly string ZOMBIESOUNDSBG2 = "ZOMBIESOUNDSBG2";

	public static readonly string ZOMBIESOUNDSBG3 = "ZOMBIESOUNDSBG3";

	public static readonly string ZOMBIESOUNDSBG4 = "ZOMBIESOUNDSBG4";

	public static readonly string POPUPSOUND = "POPUPSOUND";

	public static readonly string BOSS_ENTRANCE = "BOSS_ENTRANCE";

	public static readonly string CANCEL = "CANCEL";

	public static readonly string AKI_DEATH = "AKI_DEATH";

	public static readonly string RYU_DEATH = "RYU_DEATH";

	public static readonly string MAE_DEATH = "MAE_DEATH";

	public static readonly string JIN_DEATH = "JIN_DEATH";

	public static readonly string KAGE_DEATH = "KAGE_DEATH";

	public static readonly string BLAST = "BLAST";

	public static readonly string NO_AMMO = "NO_AMMO";

	/// <summary>
	/// The KABUKI clips are loaded only for the two THEATRE level names, together with
	/// SCBOSS_DEATH.
	/// </summary>
	public static readonly string KABUKI_BOSSROAR = "KABUKI_BOSSROAR";

	/// <summary>
	/// The TANGO clips are loaded only for the two MARKET level names, together with SCBOSS_DEATH.
	/// </summary>
	public static readonly string TANGO_BOSSROAR = "TANGO_BOSSROAR";

	public static readonly string TANGO_KNIFETHROW = "TANGO_KNIFETHROW";

	public static readonly string KABUKI_BOSSDASH = "KABUKI_BOSSDASH";

	/// <summary>
	/// The DOJOBOSS clips are loaded only for CAMPAIGN_LEVEL_DOJO; no ARENA name selects them.
	/// </summary>
	public static readonly string DOJOBOSS_DIE = "DOJOBOSS_DIE";

	public static readonly string DOJOBOSS_ROAR = "DOJOBOSS_ROAR";

	/// <summary>
	/// The DAIMYO clips are loaded for CAMPAIGN_LEVEL_CASTLE and for ARENA_LEVEL_SUPERARENA,
	/// through two separate branches that add the same four keys.
	/// </summary>
	public static readonly string DAIMYO_DIE = "DAIMYO_DIE";

	public static readonly string DAIMYO_LAUGH = "DAIMYO_LAUGH";

	public static readonly string DAIMYO_OUCH = "DAIMYO_OUCH";

	public static readonly string DAIMYO_ROAR = "DAIMYO_ROAR";

	/// <summary>
	/// The GARDEN_BOSS clips are loaded only for CAMPAIGN_LEVEL_GARDEN, which is the last name
	/// tested in LoadBossAudio.
	/// </summary>
	public static readonly string GARDEN_BOSS_INTRO = "GARDEN_BOSS_INTRO";

	public static readonly string GARDEN_BOSS_JUMP = "GARDEN_BOSS_JUMP";

	public static readonly string GARDEN_BOSS_ROOT = "GARDEN_BOSS_ROOT";

	public static readonly string GARDEN_BOSS_TAKEN1 = "GARDEN_BOSS_TAKEN1";

	public static readonly string GARDEN_BOSS_TAKEN2 = "GARDEN_BOSS_TAKEN2";

	public static readonly string GARDEN_BOSS_DEATH = "GARDEN_BOSS_DEATH";

	public static readonly string SATO_DEATH = "SATO_DEATH";

	public static readonly string SATOATTACK1 = "SATOATTACK1";

	public static readonly string SATOATTACK2 = "SATOATTACK2";

	public static readonly string SATOATTACK3 = "SATOATTACK3";

	public static readonly string SATOATTACK4 = "SATOATTACK4";

	public static readonly string SATOATTACK5 = "SATOATTACK5";

	public static readonly string SATOFLINCH1 = "SATOFLINCH1";

	public static readonly string SATOFLINCH2 = "SATOFLINCH2";

	public static readonly string SATOSHURIKEN = "SATOSHURIKEN";

	public static readonly string SATOSPECIALATTACK = "SATOSPECIALATTACK";

	public static readonly string USE_POWERUP = "USE_POWERUP";

	/// <summary>
	/// The SPLAT clips are written with the indexer in LoadZombieAudio, so they load on every call
	/// of LoadAssets, whatever the level.
	/// </summary>
	public static readonly string SPLAT0 = "SPLAT0";

	public static readonly string SPLAT1 = "SPLAT1";

	public static readonly string SPLAT2 = "SPLAT2";

	public static readonly string KEIKO_DEATH = "KEIKO_DEATH";

	public static readonly string KEIKOATTACK1 = "KEIKOATTACK1";

	public static readonly string KEIKOATTACK2 = "KEIKOATTACK2";

	public static readonly string KEIKOATTACK3 = "KEIKOATTACK3";

	public static readonly string KEIKOATTACK4 = "KEIKOATTACK4";

	public static readonly string KEIKOATTACK5 = "KEIKOATTACK5";

	public static readonly string KEIKOFLINCH1 = "KEIKOFLINCH1";

	public static readonly string KEIKOFLINCH2 = "KEIKOFLINCH2";

	public static readonly string KEIKOSHURIKEN = "KEIKOSHURIKEN";

	public static readonly string KEIKOSPECIALATTACK = "KEIKOSPECIALATTACK";

	/// <summary>
	/// The GEISHA clips are loaded on every call of LoadAssets, whatever the level or characters.
	/// </summary>
	public static readonly string GEISHA_ATTACK_0 = "GEISHA_ATTACK_0";

	public static readonly string GEISHA_ATTACK_1 = "GEISHA_ATTACK_1";

	public static readonly string GEISHA_ATTACK_2 = "GEISHA_ATTACK_2";

	public static readonly string GEISHA_DECOY_MOVE = "GEISHA_DECOY_MOVE";

	public static readonly string GEISHA_SHADOW_MOVE = "GEISHA_SHADOW_MOVE";

	public static readonly string GEISHA_SUMMON = "GEISHA_SUMMON";

	/// <summary>
	/// The instance is created on first access and then reused. With the constructor private, this
	/// is the only way to obtain one, and its clips stay null until LoadAssets is called.
	/// </summary>
	public static AudioAssets Instance
	{
		get
		{
			if (AudioAssets.instance == null)
			{
				AudioAssets.instance = new AudioAssets();
			}
			return AudioAssets.instance;
		}
	}

	private AudioAssets()
	{
	}

	/// <summary>
	/// Which clips get loaded depends on PlayerProgress at the moment of the call: the main
	/// character, the arena characters and the level name. Those must be set before this runs, and
	/// a later change to them has no effect until LoadAssets is called again.
	/// </summary>
	public void LoadAssets()
	{
		// Each call builds a new dictionary, so the Add calls in the later loaders cannot hit keys
		// left over from an earlier load. The old dictionary is dropped without
		// Resources.UnloadAsset being called on its clips; releasing them is done only by
		// UnloadAssets.
		this.clips = new Dictionary<string, AudioClip>();
		// Character clips go in first. No key is written by more than one of these five loaders,
		// so their Add calls do not collide in this order.
		this.LoadCharacterAudio();
		this.LoadGeishaAudio();
		this.LoadZombieAudio();
		this.LoadBossAudio();
		this.LoadMiscAudio();
		Debug.Log("Audio assets loaded.");
		// Count counts keys, so entries whose clip came back null are included. With main
		// character RYU, no arena list and a null level, the total is 18 character + 6 geisha + 20
		// zombie + 7 boss + 16 shared = 67. A CEMETERY level adds 6 more, giving 73.
		Debug.Log("Loaded " + this.clips.Count + " audio assets.");
	}

	/// <summary>
	/// After this, the dictionary is empty but not null. LoadAssets must run again before GetClip
	/// can return clips.
	/// </summary>
	public void UnloadAssets()
	{
		// clips is null only before the first LoadAssets, so unloading before any load does
		// nothing.
		if (this.clips == null)
		{
			return;
		}
		Debug.Log("Unloading audio assets.");
		foreach (KeyValuePair<string, AudioClip> current in this.clips)
		{
			// Every stored value is passed to Resources.UnloadAsset, whichever of the two sources
			// the clip came from.
			Resources.UnloadAsset(current.Value);
		}
		// The dictionary is cleared after the loop, because changing a Dictionary while
		// enumerating it makes the enumerator throw. It stays non-null, so afterwards GetClip logs
		// and returns null for every name until LoadAssets runs again.
		this.clips.Clear();
	}

	/// <summary>
	/// Lookup is by exact key. The public static name fields are the intended arguments, since each
	/// one equals the key its loader stored.
	/// </summary>
	public AudioClip GetClip(string clipName)
	{
		try
		{
			// The indexer throws KeyNotFoundException for an unknown name, ArgumentNullException
			// for a null name, and NullReferenceException if LoadAssets has not run. The
			// catch-all turns each into a log line and a null return, so callers must accept null.
			// A key that is present but holds a null clip also comes back as null, without the log
			// line.
			return this.clips[clipName];
		}
		catch
		{
			// A null clipName concatenates as an empty string here, so the log line then ends
			// right after the colon.
			Debug.Log("Not Found: " + clipName);
		}
		return null;
	}

	/// <summary>
	/// Example: "CANCEL" becomes "Audio/Effects/CANCEL". No file extension is appended.
	/// </summary>
	private string GetFullName(string filename)
	{
		return AudioAssets.PATH + filename;
	}

	/// <summary>
	/// The bundle check runs once per clip, so the source is chosen at the moment each clip loads.
	/// Either way, the path comes from GetFullName.
	/// </summary>
	private AudioClip LoadClipByPlatform(string clipName)
	{
		AudioClip result;
		if (BundleHolder.Instance.audiosBundle != null)
		{
			// The as cast turns an object that is not an AudioClip into null instead of throwing,
			// and the caller still stores that null under the key.
			result = (BundleHolder.Instance.audiosBundle.Load(this.GetFullName(clipName)) as AudioClip);
		}
		else
		{
			// This branch is taken whenever BundleHolder has no audio bundle, with the same path
			// that the bundle branch would use.
			result = (ResourceLoader.Load(this.GetFullName(clipName)) as AudioClip);
		}
		return result;
	}

	/// <summary>
	/// Loads the main character first, then each arena character in list order, all into the same
	/// dictionary.
	/// </summary>
	private void LoadCharacterAudio()
	{
		// This runs even when the main character name is null or unrecognised. In that case only
		// the three clips shared by all characters are stored.
		this.LoadCharacterAudio(PlayerProgress.GetInstance().currentSelectedMainCharacter);
		// A null arena list skips the loop; an empty one simply runs it zero times.
		if (PlayerProgress.GetInstance().currentSelectedArenaCharacters != null)
		{
			string[] currentSelectedArenaCharacters = PlayerProgress.GetInstance().currentSelectedArenaCharacters.ToArray();
			// Repeated or overlapping characters are fine because every write here uses the
			// indexer. Example: main RYU plus arena JIN adds only JIN's 11 own keys, since the
			// RYU_JIN_KAGE keys and the three shared ones are overwritten. The null-level total
			// then becomes 78.
			for (int i = 0; i < currentSelectedArenaCharacters.Length; i++)
			{
				this.LoadCharacterAudio(currentSelectedArenaCharacters[i]);
			}
		}
	}

	/// <summary>
	/// A string switch with no default: null or an unmatched name skips every case without throwing
	/// and falls through to the three shared loads after the switch.
	/// </summary>
	private void LoadCharacterAudio(string character)
	{
		switch (character)
		{
			// Each case stores that character's attack, hurt, shuriken, special and death clips
			// under their own names. Indexer assignment replaces any value already stored under a
			// key.
			case "MAIN_CHARACTER_RYU":
				this.clips[AudioAssets.RYUATTACK1] = this.LoadClipByPlatform(AudioAssets.RYUATTACK1);
				this.clips[AudioAssets.RYUATTACK2] = this.LoadClipByPlatform(AudioAssets.RYUATTACK2);
				this.clips[AudioAssets.RYUATTACK3] = this.LoadClipByPlatform(AudioAssets.RYUATTACK3);
				this.clips[AudioAssets.RYUATTACK4] = this.LoadClipByPlatform(AudioAssets.RYUATTACK4);
				this.clips[AudioAssets.RYUATTACK5] = this.LoadClipByPlatform(AudioAssets.RYUATTACK5);
				this.clips[AudioAssets.RYUOUCH] = this.LoadClipByPlatform(AudioAssets.RYUOUCH);
				this.clips[AudioAssets.RYUOUCH2] = this.LoadClipByPlatform(AudioAssets.RYUOUCH2);
				this.clips[AudioAssets.RYUSHURIKEN] = this.LoadClipByPlatform(AudioAssets.RYUSHURIKEN);
				this.clips[AudioAssets.RYUSPECIALATTCK] = this.LoadClipByPlatform(AudioAssets.RYUSPECIALATTCK);
				this.clips[AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_HOOSH_1] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_HOOSH_1);
				this.clips[AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_2] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_2);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_3] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_3);
				this.clips[AudioAssets.RYU_DEATH] = this.LoadClipByPlatform(AudioAssets.RYU_DEATH);
				break;
			case "MAIN_CHARACTER_AKI":
				this.clips[AudioAssets.AKIATTACK1] = this.LoadClipByPlatform(AudioAssets.AKIATTACK1);
				this.clips[AudioAssets.AKIATTACK2] = this.LoadClipByPlatform(AudioAssets.AKIATTACK2);
				this.clips[AudioAssets.AKIATTACK3] = this.LoadClipByPlatform(AudioAssets.AKIATTACK3);
				this.clips[AudioAssets.AKIATTACK4] = this.LoadClipByPlatform(AudioAssets.AKIATTACK4);
				this.clips[AudioAssets.AKIATTACK5] = this.LoadClipByPlatform(AudioAssets.AKIATTACK5);
				this.clips[AudioAssets.AKIOUCH] = this.LoadClipByPlatform(AudioAssets.AKIOUCH);
				this.clips[AudioAssets.AKIOUCH2] = this.LoadClipByPlatform(AudioAssets.AKIOUCH2);
				this.clips[AudioAssets.AKISHURIKEN] = this.LoadClipByPlatform(AudioAssets.AKISHURIKEN);
				this.clips[AudioAssets.AKISPECIALATTACK] = this.LoadClipByPlatform(AudioAssets.AKISPECIALATTACK);
				this.clips[AudioAssets.AKIWHOOSH3] = this.LoadClipByPlatform(AudioAssets.AKIWHOOSH3);
				this.clips[AudioAssets.AKIWHOOSH1] = this.LoadClipByPlatform(AudioAssets.AKIWHOOSH1);
				this.clips[AudioAssets.AKIWHOOSH2] = this.LoadClipByPlatform(AudioAssets.AKIWHOOSH2);
				this.clips[AudioAssets.AKIFLURRY_ATTACK_LO] = this.LoadClipByPlatform(AudioAssets.AKIFLURRY_ATTACK_LO);
				this.clips[AudioAssets.AKISPIN_ATTACK_5_LOW] = this.LoadClipByPlatform(AudioAssets.AKISPIN_ATTACK_5_LOW);
				this.clips[AudioAssets.AKI_DEATH] = this.LoadClipByPlatform(AudioAssets.AKI_DEATH);
				break;
			case "MAIN_CHARACTER_MAE":
				this.clips[AudioAssets.MAEATTACK1] = this.LoadClipByPlatform(AudioAssets.MAEATTACK1);
				this.clips[AudioAssets.MAEATTACK2] = this.LoadClipByPlatform(AudioAssets.MAEATTACK2);
				this.clips[AudioAssets.MAEATTACK3] = this.LoadClipByPlatform(AudioAssets.MAEATTACK3);
				this.clips[AudioAssets.MAEATTACK4] = this.LoadClipByPlatform(AudioAssets.MAEATTACK4);
				this.clips[AudioAssets.MAEATTACK5] = this.LoadClipByPlatform(AudioAssets.MAEATTACK5);
				this.clips[AudioAssets.MAEOUCH] = this.LoadClipByPlatform(AudioAssets.MAEOUCH);
				this.clips[AudioAssets.MAEOUCH2] = this.LoadClipByPlatform(AudioAssets.MAEOUCH2);
				this.clips[AudioAssets.MAESHURIKEN] = this.LoadClipByPlatform(AudioAssets.MAESHURIKEN);
				this.clips[AudioAssets.MAESPECIALATTACK] = this.LoadClipByPlatform(AudioAssets.MAESPECIALATTACK);
				this.clips[AudioAssets.MAE_WOOSH3] = this.LoadClipByPlatform(AudioAssets.MAE_WOOSH3);
				this.clips[AudioAssets.MAE_WOOSH1] = this.LoadClipByPlatform(AudioAssets.MAE_WOOSH1);
				this.clips[AudioAssets.MAE_WOOSH2] = this.LoadClipByPlatform(AudioAssets.MAE_WOOSH2);
				this.clips[AudioAssets.MAEFLURRY_ATTACK_HI] = this.LoadClipByPlatform(AudioAssets.MAEFLURRY_ATTACK_HI);
				this.clips[AudioAssets.MAESPIN_ATTACK_5_HI] = this.LoadClipByPlatform(AudioAssets.MAESPIN_ATTACK_5_HI);
				this.clips[AudioAssets.MAE_DEATH] = this.LoadClipByPlatform(AudioAssets.MAE_DEATH);
				break;
			case "MAIN_CHARACTER_JIN":
				this.clips[AudioAssets.JINATTACK1] = this.LoadClipByPlatform(AudioAssets.JINATTACK1);
				this.clips[AudioAssets.JINATTACK2] = this.LoadClipByPlatform(AudioAssets.JINATTACK2);
				this.clips[AudioAssets.JINATTACK3] = this.LoadClipByPlatform(AudioAssets.JINATTACK3);
				this.clips[AudioAssets.JINATTACK4] = this.LoadClipByPlatform(AudioAssets.JINATTACK4);
				this.clips[AudioAssets.JINATTACK5] = this.LoadClipByPlatform(AudioAssets.JINATTACK5);
				this.clips[AudioAssets.JINOUCH] = this.LoadClipByPlatform(AudioAssets.JINOUCH);
				this.clips[AudioAssets.JINOUCH2] = this.LoadClipByPlatform(AudioAssets.JINOUCH2);
				this.clips[AudioAssets.JINSHURIKEN] = this.LoadClipByPlatform(AudioAssets.JINSHURIKEN);
				this.clips[AudioAssets.JINSPECIALATTACK] = this.LoadClipByPlatform(AudioAssets.JINSPECIALATTACK);
				this.clips[AudioAssets.JINNUNCHUCK] = this.LoadClipByPlatform(AudioAssets.JINNUNCHUCK);
				// The RYU_JIN_KAGE keys may already hold clips from the RYU case if both
				// characters are selected. These lines reload and replace them.
				this.clips[AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_HOOSH_1] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_HOOSH_1);
				this.clips[AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_2] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_2);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_3] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_3);
				this.clips[AudioAssets.JIN_DEATH] = this.LoadClipByPlatform(AudioAssets.JIN_DEATH);
				break;
			case "MAIN_CHARACTER_KAGE":
				this.clips[AudioAssets.KAGEATACK1] = this.LoadClipByPlatform(AudioAssets.KAGEATACK1);
				this.clips[AudioAssets.KAGEATACK2] = this.LoadClipByPlatform(AudioAssets.KAGEATACK2);
				this.clips[AudioAssets.KAGEATACK3] = this.LoadClipByPlatform(AudioAssets.KAGEATACK3);
				this.clips[AudioAssets.KAGEATACK4] = this.LoadClipByPlatform(AudioAssets.KAGEATACK4);
				this.clips[AudioAssets.KAGEATACK5] = this.LoadClipByPlatform(AudioAssets.KAGEATACK5);
				this.clips[AudioAssets.KAGEOUCH] = this.LoadClipByPlatform(AudioAssets.KAGEOUCH);
				this.clips[AudioAssets.KAGEOUCH2] = this.LoadClipByPlatform(AudioAssets.KAGEOUCH2);
				this.clips[AudioAssets.KAGESHURIKEN] = this.LoadClipByPlatform(AudioAssets.KAGESHURIKEN);
				this.clips[AudioAssets.KAGESPECIALATTACK] = this.LoadClipByPlatform(AudioAssets.KAGESPECIALATTACK);
				this.clips[AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_HOOSH_1] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_HOOSH_1);
				this.clips[AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_2] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_2);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_3] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_3);
				this.clips[AudioAssets.KAGE_DEATH] = this.LoadClipByPlatform(AudioAssets.KAGE_DEATH);
				break;
			case "MAIN_CHARACTER_SATO":
				this.clips[AudioAssets.SATOATTACK1] = this.LoadClipByPlatform(AudioAssets.SATOATTACK1);
				this.clips[AudioAssets.SATOATTACK2] = this.LoadClipByPlatform(AudioAssets.SATOATTACK2);
				this.clips[AudioAssets.SATOATTACK3] = this.LoadClipByPlatform(AudioAssets.SATOATTACK3);
				this.clips[AudioAssets.SATOATTACK4] = this.LoadClipByPlatform(AudioAssets.SATOATTACK4);
				this.clips[AudioAssets.SATOATTACK5] = this.LoadClipByPlatform(AudioAssets.SATOATTACK5);
				this.clips[AudioAssets.SATOFLINCH1] = this.LoadClipByPlatform(AudioAssets.SATOFLINCH1);
				this.clips[AudioAssets.SATOFLINCH2] = this.LoadClipByPlatform(AudioAssets.SATOFLINCH2);
				this.clips[AudioAssets.SATOSHURIKEN] = this.LoadClipByPlatform(AudioAssets.SATOSHURIKEN);
				this.clips[AudioAssets.SATOSPECIALATTACK] = this.LoadClipByPlatform(AudioAssets.SATOSPECIALATTACK);
				this.clips[AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_HOOSH_1] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_HOOSH_1);
				this.clips[AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_2] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_2);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_3] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_3);
				this.clips[AudioAssets.SATO_DEATH] = this.LoadClipByPlatform(AudioAssets.SATO_DEATH);
				break;
			// KEIKO has no OUCH clips; its case loads FLINCH clips instead, then the same five
			// shared RYU_JIN_KAGE clips as the other cases.
			case "MAIN_CHARACTER_KEIKO":
				this.clips[AudioAssets.KEIKOATTACK1] = this.LoadClipByPlatform(AudioAssets.KEIKOATTACK1);
				this.clips[AudioAssets.KEIKOATTACK2] = this.LoadClipByPlatform(AudioAssets.KEIKOATTACK2);
				this.clips[AudioAssets.KEIKOATTACK3] = this.LoadClipByPlatform(AudioAssets.KEIKOATTACK3);
				this.clips[AudioAssets.KEIKOATTACK4] = this.LoadClipByPlatform(AudioAssets.KEIKOATTACK4);
				this.clips[AudioAssets.KEIKOATTACK5] = this.LoadClipByPlatform(AudioAssets.KEIKOATTACK5);
				this.clips[AudioAssets.KEIKOFLINCH1] = this.LoadClipByPlatform(AudioAssets.KEIKOFLINCH1);
				this.clips[AudioAssets.KEIKOFLINCH2] = this.LoadClipByPlatform(AudioAssets.KEIKOFLINCH2);
				this.clips[AudioAssets.KEIKOSHURIKEN] = this.LoadClipByPlatform(AudioAssets.KEIKOSHURIKEN);
				this.clips[AudioAssets.KEIKOSPECIALATTACK] = this.LoadClipByPlatform(AudioAssets.KEIKOSPECIALATTACK);
				this.clips[AudioAssets.KEIKO_DEATH] = this.LoadClipByPlatform(AudioAssets.KEIKO_DEATH);
				this.clips[AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_FLURRY_ATTACK_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_HOOSH_1] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_HOOSH_1);
				this.clips[AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_SPIN_ATTACK_5_MED);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_2] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_2);
				this.clips[AudioAssets.RYU_JIN_KAGE_WHOOSH_3] = this.LoadClipByPlatform(AudioAssets.RYU_JIN_KAGE_WHOOSH_3);
				break;
		}
		// These three run after every case, including the no-match path, and are reloaded and
		// replaced once per character processed.
		this.clips[AudioAssets.SPECIAL_ATTACK] = this.LoadClipByPlatform(AudioAssets.SPECIAL_ATTACK);
		this.clips[AudioAssets.WEAPON_SHURIKEN] = this.LoadClipByPlatform(AudioAssets.WEAPON_SHURIKEN);
		this.clips[AudioAssets.BLAST] = this.LoadClipByPlatform(AudioAssets.BLAST);
	}

	/// <summary>
	/// Uses the indexer and depends on no PlayerProgress value, so the same six keys are present
	/// after every load.
	/// </summary>
	private void LoadGeishaAudio()
	{
		this.clips[AudioAssets.GEISHA_ATTACK_0] = this.LoadClipByPlatform(AudioAssets.GEISHA_ATTACK_0);
		this.clips[AudioAssets.GEISHA_ATTACK_1] = this.LoadClipByPlatform(AudioAssets.GEISHA_ATTACK_1);
		this.clips[AudioAssets.GEISHA_ATTACK_2] = this.LoadClipByPlatform(AudioAssets.GEISHA_ATTACK_2);
		this.clips[AudioAssets.GEISHA_DECOY_MOVE] = this.LoadClipByPlatform(AudioAssets.GEISHA_DECOY_MOVE);
		this.clips[AudioAssets.GEISHA_SHADOW_MOVE] = this.LoadClipByPlatform(AudioAssets.GEISHA_SHADOW_MOVE);
		this.clips[AudioAssets.GEISHA_SUMMON] = this.LoadClipByPlatform(AudioAssets.GEISHA_SUMMON);
	}

	private void LoadZombieAudio()
	{
		// Add throws on a key already present. These zombie keys appear in no other loader, so on
		// the fresh dictionary from LoadAssets each Add succeeds.
		this.clips.Add(AudioAssets.FEMALE_ZOMBIE_1, this.LoadClipByPlatform(AudioAssets.FEMALE_ZOMBIE_1));
		this.clips.Add(AudioAssets.FEMALE_ZOMBIE_2, this.LoadClipByPlatform(AudioAssets.FEMALE_ZOMBIE_2));
		this.clips.Add(AudioAssets.FEMALE_ZOMBIE_3, this.LoadClipByPlatform(AudioAssets.FEMALE_ZOMBIE_3));
		this.clips.Add(AudioAssets.ZOMBIEDEATH, this.LoadClipByPlatform(AudioAssets.ZOMBIEDEATH));
		this.clips.Add(AudioAssets.ZOMBIEEATING, this.LoadClipByPlatform(AudioAssets.ZOMBIEEATING));
		this.clips.Add(AudioAssets.ZOMBIEEATING2, this.LoadClipByPlatform(AudioAssets.ZOMBIEEATING2));
		this.clips.Add(AudioAssets.ZOMBIEEATING3, this.LoadClipByPlatform(AudioAssets.ZOMBIEEATING3));
		this.clips.Add(AudioAssets.ZOMBIEKABUKIZ, this.LoadClipByPlatform(AudioAssets.ZOMBIEKABUKIZ));
		this.clips.Add(AudioAssets.ZOMBIESOUNDS1, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDS1));
		this.clips.Add(AudioAssets.ZOMBIESOUNDS2, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDS2));
		this.clips.Add(AudioAssets.ZOMBIESOUNDS3, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDS3));
		this.clips.Add(AudioAssets.ZOMBIESOUNDS5, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDS5));
		this.clips.Add(AudioAssets.ZOMBIESOUNDSBG, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDSBG));
		this.clips.Add(AudioAssets.ZOMBIESOUNDSBG2, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDSBG2));
		this.clips.Add(AudioAssets.ZOMBIESOUNDSBG3, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDSBG3));
		this.clips.Add(AudioAssets.ZOMBIESOUNDSBG4, this.LoadClipByPlatform(AudioAssets.ZOMBIESOUNDSBG4));
		this.clips.Add(AudioAssets.ZOMBIEFASTDASH1, this.LoadClipByPlatform(AudioAssets.ZOMBIEFASTDASH1));
		// The SPLAT keys are set with the indexer rather than Add, so a second write would replace
		// instead of throwing; no other loader writes them.
		this.clips[AudioAssets.SPLAT0] = this.LoadClipByPlatform(AudioAssets.SPLAT0);
		this.clips[AudioAssets.SPLAT1] = this.LoadClipByPlatform(AudioAssets.SPLAT1);
		this.clips[AudioAssets.SPLAT2] = this.LoadClipByPlatform(AudioAssets.SPLAT2);
	}

	/// <summary>
	/// Chooses at most one boss set from the level name, then always adds a shared tail of seven
	/// boss clips. Every key in the tail is absent from the level sets, so the Add calls cannot
	/// collide.
	/// </summary>
	private void LoadBossAudio()
	{
		// The level name is read once, so every test below compares the same value.
		string currentLevelName = PlayerProgress.GetInstance().currentLevelName;
		// A null level name skips every level set, but the shared tail below still runs.
		if (currentLevelName != null)
		{
			// The nested negated tests act as an equality chain: the first name that matches takes
			// the else branch at its depth, and a name that matches none adds nothing here.
			// Example: "ARENA_LEVEL_MARKET" fails the first nine tests, matches the tenth, and
			// adds TANGO_BOSSROAR, TANGO_KNIFETHROW and SCBOSS_DEATH.
			if (!(currentLevelName == "CAMPAIGN_LEVEL_HARBOUR"))
			{
				if (!(currentLevelName == "ARENA_LEVEL_HARBOUR"))
				{
					if (!(currentLevelName == "CAMPAIGN_LEVEL_FOREST"))
					{
						if (!(currentLevelName == "ARENA_LEVEL_FOREST"))
						{
							if (!(currentLevelName == "CAMPAIGN_LEVEL_ROADWAY"))
							{
								if (!(currentLevelName == "ARENA_LEVEL_ROADWAY"))
								{
									if (!(currentLevelName == "CAMPAIGN_LEVEL_CEMETERY"))
									{
										if (!(currentLevelName == "ARENA_LEVEL_CEMETERY"))
										{
											if (!(currentLevelName == "CAMPAIGN_LEVEL_MARKET"))
											{
												if (!(currentLevelName == "ARENA_LEVEL_MARKET"))
												{
													if (!(currentLevelName == "CAMPAIGN_LEVEL_THEATRE"))
													{
														if (!(currentLevelName == "ARENA_LEVEL_THEATRE"))
														{
															if (!(currentLevelName == "CAMPAIGN_LEVEL_DOJO"))
															{
																if (!(currentLevelName == "CAMPAIGN_LEVEL_CASTLE"))
																{
																	// ARENA_LEVEL_SUPERARENA reaches the else branch,
																	// which adds the same four DAIMYO keys as the castle
																	// branch.
																	if (!(currentLevelName == "ARENA_LEVEL_SUPERARENA"))
																	{
																		// This is the only test in the chain written without
																		// negation. Any level name that also fails it gets
																		// no boss-specific clips.
																		if (currentLevelName == "CAMPAIGN_LEVEL_GARDEN")
																		{
																			this.clips.Add(AudioAssets.GARDEN_BOSS_INTRO, this.LoadClipByPlatform(AudioAssets.GARDEN_BOSS_INTRO));
																			this.clips.Add(AudioAssets.GARDEN_BOSS_JUMP, this.LoadClipByPlatform(AudioAssets.GARDEN_BOSS_JUMP));
																			this.clips.Add(AudioAssets.GARDEN_BOSS_ROOT, this.LoadClipByPlatform(AudioAssets.GARDEN_BOSS_ROOT));
																			this.clips.Add(AudioAssets.GARDEN_BOSS_TAKEN1, this.LoadClipByPlatform(AudioAssets.GARDEN_BOSS_TAKEN1));
																			this.clips.Add(AudioAssets.GARDEN_BOSS_TAKEN2, this.LoadClipByPlatform(AudioAssets.GARDEN_BOSS_TAKEN2));
																			this.clips.Add(AudioAssets.GARDEN_BOSS_DEATH, this.LoadClipByPlatform(AudioAssets.GARDEN_BOSS_DEATH));
																		}
																	}
																	else
																	{
																		this.clips.Add(AudioAssets.DAIMYO_DIE, this.LoadClipByPlatform(AudioAssets.DAIMYO_DIE));
																		this.clips.Add(AudioAssets.DAIMYO_LAUGH, this.LoadClipByPlatform(AudioAssets.DAIMYO_LAUGH));
																		this.clips.Add(AudioAssets.DAIMYO_OUCH, this.LoadClipByPlatform(AudioAssets.DAIMYO_OUCH));
																		this.clips.Add(AudioAssets.DAIMYO_ROAR, this.LoadClipByPlatform(AudioAssets.DAIMYO_ROAR));
																	}
																}
																else
																{
																	this.clips.Add(AudioAssets.DAIMYO_DIE, this.LoadClipByPlatform(AudioAssets.DAIMYO_DIE));
																	this.clips.Add(AudioAssets.DAIMYO_LAUGH, this.LoadClipByPlatform(AudioAssets.DAIMYO_LAUGH));
																	this.clips.Add(AudioAssets.DAIMYO_OUCH, this.LoadClipByPlatform(AudioAssets.DAIMYO_OUCH));
																	this.clips.Add(AudioAssets.DAIMYO_ROAR, this.LoadClipByPlatform(AudioAssets.DAIMYO_ROAR));
																}
															}
															else
															{
																// Only CAMPAIGN_LEVEL_DOJO reaches this branch.
																this.clips.Add(AudioAssets.DOJOBOSS_DIE, this.LoadClipByPlatform(AudioAssets.DOJOBOSS_DIE));
																this.clips.Add(AudioAssets.DOJOBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.DOJOBOSS_ROAR));
															}
														}
														else
														{
															// The THEATRE branches and the MARKET branches both
															// add SCBOSS_DEATH. Only one branch runs per call,
															// so that key is added once.
															this.clips.Add(AudioAssets.KABUKI_BOSSROAR, this.LoadClipByPlatform(AudioAssets.KABUKI_BOSSROAR));
															this.clips.Add(AudioAssets.KABUKI_BOSSDASH, this.LoadClipByPlatform(AudioAssets.KABUKI_BOSSDASH));
															this.clips.Add(AudioAssets.SCBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.SCBOSS_DEATH));
														}
													}
													else
													{
														this.clips.Add(AudioAssets.KABUKI_BOSSROAR, this.LoadClipByPlatform(AudioAssets.KABUKI_BOSSROAR));
														this.clips.Add(AudioAssets.KABUKI_BOSSDASH, this.LoadClipByPlatform(AudioAssets.KABUKI_BOSSDASH));
														this.clips.Add(AudioAssets.SCBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.SCBOSS_DEATH));
													}
												}
												else
												{
													this.clips.Add(AudioAssets.TANGO_BOSSROAR, this.LoadClipByPlatform(AudioAssets.TANGO_BOSSROAR));
													this.clips.Add(AudioAssets.TANGO_KNIFETHROW, this.LoadClipByPlatform(AudioAssets.TANGO_KNIFETHROW));
													this.clips.Add(AudioAssets.SCBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.SCBOSS_DEATH));
												}
											}
											else
											{
												this.clips.Add(AudioAssets.TANGO_BOSSROAR, this.LoadClipByPlatform(AudioAssets.TANGO_BOSSROAR));
												this.clips.Add(AudioAssets.TANGO_KNIFETHROW, this.LoadClipByPlatform(AudioAssets.TANGO_KNIFETHROW));
												this.clips.Add(AudioAssets.SCBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.SCBOSS_DEATH));
											}
										}
										else
										{
											// This branch is for ARENA_LEVEL_CEMETERY, which is
											// the only arena level that loads the full set of six
											// SCBOSS clips.
											this.clips.Add(AudioAssets.SCBOSS_ROLL, this.LoadClipByPlatform(AudioAssets.SCBOSS_ROLL));
											this.clips.Add(AudioAssets.SCBOSS_STEP1, this.LoadClipByPlatform(AudioAssets.SCBOSS_STEP1));
											this.clips.Add(AudioAssets.SCBOSS_STEP2, this.LoadClipByPlatform(AudioAssets.SCBOSS_STEP2));
											this.clips.Add(AudioAssets.SCBOSS_CRASH, this.LoadClipByPlatform(AudioAssets.SCBOSS_CRASH));
											this.clips.Add(AudioAssets.SCBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.SCBOSS_DEATH));
											this.clips.Add(AudioAssets.SCBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.SCBOSS_ROAR));
										}
									}
									else
									{
										this.clips.Add(AudioAssets.SCBOSS_ROLL, this.LoadClipByPlatform(AudioAssets.SCBOSS_ROLL));
										this.clips.Add(AudioAssets.SCBOSS_STEP1, this.LoadClipByPlatform(AudioAssets.SCBOSS_STEP1));
										this.clips.Add(AudioAssets.SCBOSS_STEP2, this.LoadClipByPlatform(AudioAssets.SCBOSS_STEP2));
										this.clips.Add(AudioAssets.SCBOSS_CRASH, this.LoadClipByPlatform(AudioAssets.SCBOSS_CRASH));
										this.clips.Add(AudioAssets.SCBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.SCBOSS_DEATH));
										this.clips.Add(AudioAssets.SCBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.SCBOSS_ROAR));
									}
								}
								else
								{
									this.clips.Add(AudioAssets.BRBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.BRBOSS_DEATH));
									this.clips.Add(AudioAssets.BRBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.BRBOSS_ROAR));
								}
							}
							else
							{
								this.clips.Add(AudioAssets.BRBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.BRBOSS_DEATH));
								this.clips.Add(AudioAssets.BRBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.BRBOSS_ROAR));
							}
						}
						else
						{
							this.clips.Add(AudioAssets.BFBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.BFBOSS_DEATH));
							this.clips.Add(AudioAssets.BFBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.BFBOSS_ROAR));
							this.clips.Add(AudioAssets.BFBOSS_WEAPON, this.LoadClipByPlatform(AudioAssets.BFBOSS_WEAPON));
						}
					}
					else
					{
						this.clips.Add(AudioAssets.BFBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.BFBOSS_DEATH));
						this.clips.Add(AudioAssets.BFBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.BFBOSS_ROAR));
						this.clips.Add(AudioAssets.BFBOSS_WEAPON, this.LoadClipByPlatform(AudioAssets.BFBOSS_WEAPON));
					}
				}
				else
				{
					this.clips.Add(AudioAssets.HHBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.HHBOSS_DEATH));
					this.clips.Add(AudioAssets.HHBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.HHBOSS_ROAR));
				}
			}
			else
			{
				this.clips.Add(AudioAssets.HHBOSS_DEATH, this.LoadClipByPlatform(AudioAssets.HHBOSS_DEATH));
				this.clips.Add(AudioAssets.HHBOSS_ROAR, this.LoadClipByPlatform(AudioAssets.HHBOSS_ROAR));
			}
		}
		// This tail runs for every level name, null included, so these seven keys are always
		// present after LoadAssets.
		this.clips.Add(AudioAssets.BRBOSS_WEAPON, this.LoadClipByPlatform(AudioAssets.BRBOSS_WEAPON));
		this.clips.Add(AudioAssets.SCBOSS_OUCH, this.LoadClipByPlatform(AudioAssets.SCBOSS_OUCH));
		this.clips.Add(AudioAssets.BOSSWHOOSHFAST, this.LoadClipByPlatform(AudioAssets.BOSSWHOOSHFAST));
		this.clips.Add(AudioAssets.BOSSWHOOSHMED, this.LoadClipByPlatform(AudioAssets.BOSSWHOOSHMED));
		this.clips.Add(AudioAssets.BOSSWHOOSHSLOW, this.LoadClipByPlatform(AudioAssets.BOSSWHOOSHSLOW));
		this.clips.Add(AudioAssets.BOSSWHOOSHVERYSLOW, this.LoadClipByPlatform(AudioAssets.BOSSWHOOSHVERYSLOW));
		this.clips.Add(AudioAssets.SCBOSS_SMASH, this.LoadClipByPlatform(AudioAssets.SCBOSS_SMASH));
	}

	/// <summary>
	/// Loads footstep, armour and interface clips with no conditions. Each key is used by no other
	/// loader, so each Add succeeds on the fresh dictionary.
	/// </summary>
	private void LoadMiscAudio()
	{
		this.clips.Add(AudioAssets.FOOT_ARMOUR_L, this.LoadClipByPlatform(AudioAssets.FOOT_ARMOUR_L));
		this.clips.Add(AudioAssets.FOOT_ARMOUR_R, this.LoadClipByPlatform(AudioAssets.FOOT_ARMOUR_R));
		this.clips.Add(AudioAssets.FOOT_HEAVY_L, this.LoadClipByPlatform(AudioAssets.FOOT_HEAVY_L));
		this.clips.Add(AudioAssets.FOOT_HEAVY_R, this.LoadClipByPlatform(AudioAssets.FOOT_HEAVY_R));
		this.clips.Add(AudioAssets.FOOT_LIGHT_L, this.LoadClipByPlatform(AudioAssets.FOOT_LIGHT_L));
		this.clips.Add(AudioAssets.FOOT_LIGHT_R, this.LoadClipByPlatform(AudioAssets.FOOT_LIGHT_R));
		this.clips.Add(AudioAssets.FOOT_MED_L, this.LoadClipByPlatform(AudioAssets.FOOT_MED_L));
		this.clips.Add(AudioAssets.FOOT_MED_R, this.LoadClipByPlatform(AudioAssets.FOOT_MED_R));
		this.clips.Add(AudioAssets.FNWEAPON_SAMURAIARMOR1, this.LoadClipByPlatform(AudioAssets.FNWEAPON_SAMURAIARMOR1));
		this.clips.Add(AudioAssets.FNWEAPON_SAMURAIARMOR2, this.LoadClipByPlatform(AudioAssets.FNWEAPON_SAMURAIARMOR2));
		this.clips.Add(AudioAssets.FNWEAPON_SAMURAIARMOR3, this.LoadClipByPlatform(AudioAssets.FNWEAPON_SAMURAIARMOR3));
		// Popup, boss-entrance, cancel, no-ammo and power-up clips are present after every load,
		// whatever the level.
		this.clips.Add(AudioAssets.POPUPSOUND, this.LoadClipByPlatform(AudioAssets.POPUPSOUND));
		this.clips.Add(AudioAssets.BOSS_ENTRANCE, this.LoadClipByPlatform(AudioAssets.BOSS_ENTRANCE));
		this.clips.Add(AudioAssets.CANCEL, this.LoadClipByPlatform(AudioAssets.CANCEL));
		this.clips.Add(AudioAssets.NO_AMMO, this.LoadClipByPlatform(AudioAssets.NO_AMMO));
		this.clips.Add(AudioAssets.USE_POWERUP, this.LoadClipByPlatform(AudioAssets.USE_POWERUP));
	}
}
