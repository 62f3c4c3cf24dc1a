/*
 * Holds each achievement identifier as a static readonly string, so callers refer to an
 * achievement by field name rather than by a literal. The class has no methods, does no work of
 * its own and needs no order of calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Achievement id strings. Some constant names differ from their id suffix.
/// </summary>
public static class GameCenter
{
	/// <summary>
	/// Declared without an initializer, so this private queue holds null until code in this class
	/// assigns it.
	/// </summary>
	private static Queue<string> notifications;
	
	/// <summary>
	/// All ids share one prefix and differ only in the last segment. A new entry should follow that
	/// pattern, because the string value, not the field name, identifies the achievement.
	/// </summary>
	public static readonly string ACHI_COMBO_KILLER 	= "com.lordaDex.FingerNinjas.achv.combokiller";
	public static readonly string ACHI_TREASURE_HUNTER 	= "com.lordaDex.FingerNinjas.achv.treasurehunter";
	public static readonly string ACHI_START_TO_FINISH 	= "com.lordaDex.FingerNinjas.achv.startofinish";
	public static readonly string ACHI_HARBOUR_LEVEL 	= "com.lordaDex.FingerNinjas.achv.sandboxbully";
	public static readonly string ACHI_FOREST_LEVEL 	= "com.lordaDex.FingerNinjas.achv.bambam";
	public static readonly string ACHI_ROADWAY_LEVEL 	= "com.lordaDex.FingerNinjas.achv.endoftheroad";
	public static readonly string ACHI_CEMETERY_LEVEL 	= "com.lordaDex.FingerNinjas.achv.fleshandstone";
	public static readonly string ACHI_MARKET_LEVEL 	= "com.lordaDex.FingerNinjas.achv.choptilltheydrop";
	public static readonly string ACHI_DOJO_LEVEL 		= "com.lordaDex.FingerNinjas.achv.biggertheyare";
	public static readonly string ACHI_THEATER_LEVEL 	= "com.lordaDex.FingerNinjas.achv.dramaticassassin";
	public static readonly string ACHI_GARDEN_LEVEL 	= "com.lordaDex.FingerNinjas.achv.redthumb";
	public static readonly string ACHI_CASTLE_LEVEL 	= "com.lordaDex.FingerNinjas.achv.confrontation";
	/// <summary>
	/// These are readonly fields, not const, so the values are read at run time. Callers in other
	/// assemblies therefore see a changed value without being recompiled.
	/// </summary>
	public static readonly string ACHI_FULLY_CHARGED 	= "com.lordaDex.FingerNinjas.achv.fullycharged";
	public static readonly string ACHI_LIGHT_SHADOW 	= "com.lordaDex.FingerNinjas.achv.lightandshadow";
	public static readonly string ACHI_DEATH_SQUAD 		= "com.lordaDex.FingerNinjas.achv.zombiedeathsquad";
	public static readonly string ACHI_HEAVY_EARNER 	= "com.lordaDex.FingerNinjas.achv.heavyearner";
	public static readonly string ACHI_SHOPOHOLIC 		= "com.lordaDex.FingerNinjas.achv.shopoholic";
	public static readonly string ACHI_LADIES_MAN 		= "com.lordaDex.FingerNinjas.achv.ladiesman";
	public static readonly string ACHI_ARENA_MASTER 	= "com.lordaDex.FingerNinjas.achv.arenamaster";
	public static readonly string ACHI_DAIMYO_SMASHER 	= "com.lordaDex.FingerNinjas.achv.daimyosmasher";
	public static readonly string ACHI_DEMON_HUNTER 	= "com.lordaDex.FingerNinjas.achv.demonslayer";
}
