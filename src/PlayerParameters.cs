/*
 * Keeps the player's persistent progress as a lazily created singleton. Snowball holders, ice
 * cubes, helpers, coins and kill count are read from PlayerPrefs on creation. Most setters write
 * the new value back and save it immediately. The kill count determines the rank, which is
 * recomputed on every query. reset writes the holder counts and drops the instance, so the next
 * instance() call reloads everything from PlayerPrefs. Per-level records are stored under the
 * public MAX keys and are only ever raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerParameters
{
	private const string KEY_ICE_RESOURCE = "IceResource";
	private const string KEY_HELPERS_RESOURCE = "HelpersResource";
	private const string KEY_SCORE = "Score";
	private const string KEY_COINS = "Coins";
	private const string KEY_BODY = "BodyCount";
	
	public const string KEY_MAX_SCORE = "MaxScore";
	public const string KEY_MAX_WAVE = "MaxWave";
	public const string KEY_MAX_HELPERS = "MaxHelpers";
	public const string KEY_MAX_ICE_CUBES = "MaxIceCubes";

	private int iceResource;
	private int helpersResource;
	private int score;
	private int coins;
	private int bodyCount;
	private PlayerRank rank;

	/// <summary>
	/// Contains the holders created in load; tag lookups search this set, and save writes each
	/// holder's count under its TAG.
	/// </summary>
	private HashSet <SnowballHolder> holders = new HashSet <SnowballHolder> ();
	private SnowballHolder stunSnowballHolder;
	private SnowballHolder simpleSnowballHolder;
	private SnowballHolder strongSnowballHolder;

	/// <summary>
	/// Minimum kill counts for each rank; index 0 is never read by the rank logic, and a rank needs
	/// strictly more kills than its threshold.
	/// </summary>
	private int[] rankRequirements = {1, 500, 1300, 2600, 6000};//player rank requirements

	/**
	 * HelpersResource and score are not kept between levels, so we reset them here
	 */
	private PlayerParameters ()
	{
		// Order matters: stored values are loaded first, then the rank is computed from the loaded
		// bodyCount, and finally helpers and score are overwritten, so the stored helpers value is
		// replaced by 2.
		load ();
		checkRankObtained ();
		helpersResource = 2;
		score = 0;
	}

	private static PlayerParameters sharedInstance = null;
	public static PlayerParameters instance()
	{
		if (sharedInstance == null) {
 			sharedInstance = new PlayerParameters ();
		}
		return sharedInstance;
	}
	/// <summary>
	/// Writes the holder counts before dropping the instance, so a later instance() call reads the
	/// current counts back.
	/// </summary>
	public static void reset()
	{
		if (sharedInstance == null) {
			return;
		}
		sharedInstance.save ();
		sharedInstance = null;
	}
	
	public void save ()
	{
		foreach (SnowballHolder holder in holders) {
			saveHolderSnowballsCount (holder);
		}
	}

	private void saveHolderSnowballsCount (SnowballHolder holder)
	{
		if (holder != null) {
			PlayerPrefs.SetInt (holder.TAG, (int)holder.count);
		}
	}
	
	public void load ()
	{
		// The stun and strong counts are read with literal keys equal to SnowballsFactory's TAG
		// constants, the same keys save writes, so those counts round-trip. The simple holder is
		// created with an infinite count and reads nothing.
		holders.Add (SnowballsFactory.getSimpleSnowballsHolder ());
		holders.Add (SnowballsFactory.getStunSnowballsHolder (PlayerPrefs.GetInt("SnowballStun")));
		holders.Add (SnowballsFactory.getStrongSnowballsHolder (PlayerPrefs.GetInt("SnowballStrong")));
		
		// PlayerPrefs.GetInt returns 0 for missing keys, so a fresh install starts every resource
		// at zero.
		iceResource = PlayerPrefs.GetInt (KEY_ICE_RESOURCE);
		helpersResource = PlayerPrefs.GetInt (KEY_HELPERS_RESOURCE);
		coins = PlayerPrefs.GetInt (KEY_COINS);
		bodyCount = PlayerPrefs.GetInt (KEY_BODY);
	}
	
	public SnowballHolder getSimpleSnowballsHolder ()
	{
		// Caches the found holder in a field so later calls skip the search; the result is null if
		// no holder has that tag.
		if (simpleSnowballHolder == null) {
			simpleSnowballHolder = getSnowballsHolderWithTAG (SnowballsFactory.TAG_SNOWBALL_SIMPLE);
		}
		return simpleSnowballHolder;
	}
	
	public SnowballHolder getStunSnowballsHolder ()
	{
		if (stunSnowballHolder == null) {
			stunSnowballHolder = getSnowballsHolderWithTAG (SnowballsFactory.TAG_SNOWBALL_STUN);
		}
		return stunSnowballHolder;
	}
	
	public SnowballHolder getStrongSnowballsHolder ()
	{
		if (strongSnowballHolder == null) {
			strongSnowballHolder = getSnowballsHolderWithTAG (SnowballsFactory.TAG_SNOWBALL_STRONG);
		}
		return strongSnowballHolder;
	}
	
	public SnowballHolder getSnowballsHolderWithTAG (string TAG)
	{
		if (holders != null) {
			foreach (SnowballHolder holder in holders) {
				// Returns the first holder whose TAG equals the argument; because Equals is called
				// on the argument, TAG must not be null.
				if (TAG.Equals(holder.TAG)) {
					return holder;
				}
			}
		}
		return null;
	}

	public void addStunSnowballs (int count)
	{
		SnowballHolder holder = getStunSnowballsHolder ();
		// Adds to the cached stun holder and writes its new count under the holder's TAG key.
		holder.count += count;
		saveHolderSnowballsCount (stunSnowballHolder);
	}

	public void addStrongSnowballs (int count)
	{
		SnowballHolder holder = getStrongSnowballsHolder ();
		holder.count += count;
		saveHolderSnowballsCount (strongSnowballHolder);
	}
	
	//Handle player resurse
	public int getIceResourceCount ()
	{
		return iceResource;
	}
	
	public void reduceIceResource (int count)
	{
		// No bounds are applied; the count is subtracted as given and the result is written and
		// saved immediately.
		iceResource -= count;
		PlayerPrefs.SetInt (KEY_ICE_RESOURCE, iceResource);
		PlayerPrefs.Save ();
	}
	
	public void increaseIceResource (int count)
	{
		iceResource += count;
		PlayerPrefs.SetInt (KEY_ICE_RESOURCE, iceResource);
		PlayerPrefs.Save ();
	}
	
	public int getHelpersResourceCount ()
	{
		return helpersResource;
	}
	
	public void decrementHelpersResource ()
	{
		helpersResource--;
		PlayerPrefs.SetInt (KEY_HELPERS_RESOURCE, helpersResource);
		PlayerPrefs.Save ();
	}
	
	public void incrementHelpersResource ()
	{
		helpersResource++;
		PlayerPrefs.SetInt (KEY_HELPERS_RESOURCE, helpersResource);
		PlayerPrefs.Save ();
	}
	
	// Handle players scores
	public int getPlayerScore ()
	{
		return score;
	}
	
	public void increaseScore (int count)
	{
		score += count;
		PlayerPrefs.SetInt (KEY_SCORE, score);
		PlayerPrefs.Save ();
	}

	public int getPlayerCoins ()
	{
		return coins;
	}
	
	public void increaseCoins (int count)
	{
		coins += count;
		PlayerPrefs.SetInt (KEY_COINS, coins);
		PlayerPrefs.Save ();
	}

	public void decreaseCoins (int count)
	{
		coins -= count;
		PlayerPrefs.SetInt (KEY_COINS, coins);
		PlayerPrefs.Save ();
	}
	
	//Handle players rank
	public int getPlayerBodyCount ()
	{
		// Caps the reported count at the top threshold: a stored count of 7200 is reported as
		// 6000.
		return (bodyCount > rankRequirements [4])? rankRequirements [4] : bodyCount;
	}
	
	public void incrementBodyCount ()
	{
		bodyCount++;
		PlayerPrefs.SetInt (KEY_BODY, bodyCount);
		PlayerPrefs.Save ();
	}
	
	private void checkRankObtained ()
	{
		// Thresholds are checked from the highest down with a strict >: 500 kills gives RECRUIT,
		// 501 gives ICE_GUARD and 6001 gives ICE_MASTER.
		if (bodyCount > rankRequirements [4]){
			rank = PlayerRank.ICE_MASTER;
		}
		else if (bodyCount > rankRequirements [3]){
			rank = PlayerRank.ICE_HUNTER;
		}
		else if (bodyCount > rankRequirements [2]){
			rank = PlayerRank.STORM_TROOPER;
		}
		else if (bodyCount > rankRequirements [1]){
			rank = PlayerRank.ICE_GUARD;
		}
		else {
			rank = PlayerRank.RECRUIT;
		}
	}
	
	public PlayerRank getPlayerRank ()
	{
		// Recomputes the rank on every call, so kills made since the singleton was created count
		// immediately.
		checkRankObtained ();
		return rank;
	}
	
	public int getNextRankRequirements ()
	{
		switch (getPlayerRank ()) {
		case PlayerRank.RECRUIT:
			return rankRequirements [1];
		case PlayerRank.ICE_GUARD:
			return rankRequirements [2];
		case PlayerRank.STORM_TROOPER:
			return rankRequirements [3];
		case PlayerRank.ICE_HUNTER:
			return rankRequirements [4];
		case PlayerRank.ICE_MASTER:
			// ICE_MASTER has no next rank, so it returns the same top threshold of 6000 as
			// ICE_HUNTER; the final 0 is reached only for values outside the five defined ranks.
			return rankRequirements [4];
		}
		return 0;
	}
	
	//Handle max values for level
	public int getMaxValue (string key)
	{
		return PlayerPrefs.GetInt (key);
	}

	public void checkMaxValues()
	{
		// Each record key keeps the larger of its stored value and the current one; the wave
		// number comes from SurvivalLevelManager.
		changeMaxValue (KEY_MAX_SCORE, getPlayerScore ());
		changeMaxValue (KEY_MAX_WAVE, SurvivalLevelManager.getWaveNumber ());
		changeMaxValue (KEY_MAX_HELPERS, getHelpersResourceCount ());
		changeMaxValue (KEY_MAX_ICE_CUBES, getIceResourceCount ());
	}
	
	public void changeMaxValue (string keyValue, int newValue)
	{
		// A missing key reads as 0, so the first positive value becomes the record; an equal value
		// is not rewritten.
		if (PlayerPrefs.GetInt (keyValue) < newValue) {
			PlayerPrefs.SetInt (keyValue, newValue);
			PlayerPrefs.Save ();
		}
	}
}
