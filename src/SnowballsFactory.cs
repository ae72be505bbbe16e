/*
 * Defines SnowballHolder, the per-type ammunition state: a reload timer advanced by update, a
 * count and a prefab loaded lazily by TAG. SnowballsFactory builds fresh holders for the three
 * snowball types. Its TAG constants also serve as the PlayerPrefs keys for saved counts.
 */
using UnityEngine;

[System.Serializable]
public class SnowballHolder
{
	/// <summary>
	/// The factory sets baseReloadTime, and the fighter sets reloadTime as the effective value.
	/// </summary>
	public float baseReloadTime = 0.5f;
	public float reloadTime = 0.5f;
	/// <summary>
	/// Starts at 10, so a holder that has never been reset counts as reloaded as long as reloadTime
	/// is below 10.
	/// </summary>
	private float reloadingTime = 10;
	
	private GameObject snowballPrefab;
	
	public string TAG  = string.Empty;
	/// <summary>
	/// The count is a double so the simple holder can hold PositiveInfinity.
	/// </summary>
	public double count;
	
	private bool isStopped = false;
	
	public void update ()
	{
		if (!isStopped) {
			reloadingTime += Time.deltaTime;
		}
	}

	public void reload ()
	{
		isStopped = false;
		reloadingTime = 0;
	}
	
	public void stop ()
	{
		isStopped = true;
		reloadingTime = 0;
	}
	
	public bool isReloaded ()
	{
		// Uses a strict >, so a timer exactly equal to reloadTime is not yet ready.
		return (reloadingTime > reloadTime);
	}

	public GameObject getSnowballPrefab ()
	{
		// Caches the prefab per instance and in a static field per type, so each prefab is loaded
		// from Resources only once; an unrecognized TAG returns null.
		if (snowballPrefab == null) {
			switch (TAG) {
			case SnowballsFactory.TAG_SNOWBALL_SIMPLE:
				if (simpleSnowballPrefab == null)
					simpleSnowballPrefab = (GameObject)Resources.Load ("Prefabs/Snowballs/Snowball_simple");
				snowballPrefab = simpleSnowballPrefab;
				break;
			case SnowballsFactory.TAG_SNOWBALL_STUN:
				if (stunSnowballPrefab == null)
					stunSnowballPrefab = (GameObject)Resources.Load ("Prefabs/Snowballs/Snowball_stun");
				snowballPrefab = stunSnowballPrefab;
				break;
			case SnowballsFactory.TAG_SNOWBALL_STRONG:
				if (strongSnowballPrefab == null)
					strongSnowballPrefab = (GameObject)Resources.Load ("Prefabs/Snowballs/Snowball_strong");
				snowballPrefab = strongSnowballPrefab;
				break;
			}
			
		}
		
		return snowballPrefab;
	}

	private static GameObject simpleSnowballPrefab;
	private static GameObject stunSnowballPrefab;
	private static GameObject strongSnowballPrefab;
}

public class SnowballsFactory
{
	public const string TAG_SNOWBALL_SIMPLE = "SnowballSimple";
	public const string TAG_SNOWBALL_STUN = "SnowballStun";
	public const string TAG_SNOWBALL_STRONG = "SnowballStrong";

	public static SnowballHolder getSimpleSnowballsHolder ()
	{
		// Gives an unlimited count and a 0.7 base reload time; the stun and strong holders take a
		// stored count and use 1.5.
		return new SnowballHolder {
				count = double.PositiveInfinity,
				baseReloadTime = 0.7f,
				TAG = TAG_SNOWBALL_SIMPLE};
	}
	
	public static SnowballHolder getStunSnowballsHolder (int count)
	{
		return new SnowballHolder {
				count = count,
				baseReloadTime = 1.5f,
				TAG = TAG_SNOWBALL_STUN};
	}
	
	public static SnowballHolder getStrongSnowballsHolder (int count)
	{
		return new SnowballHolder {
				count = count,
				baseReloadTime = 1.5f,
				TAG = TAG_SNOWBALL_STRONG};
	}
	
}
