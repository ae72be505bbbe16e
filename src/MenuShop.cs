/*
 * Runs the in-game shop as a lazily created singleton that reads the coin balance and unlock flags
 * when it is created. It unlocks the stun and strong snowball types either through player rank or
 * through purchase, and it sells packs of consumables. Every charge goes through
 * PlayerParameters.decreaseCoins. Unlock flags are written to PlayerPrefs as 1 and saved
 * immediately, so they persist across restarts.
 */
using UnityEngine;

public class Shop
{
	/// <summary>
	/// A stored value of 1 means unlocked; anything else, including the 0 that PlayerPrefs returns
	/// for a missing key, means locked.
	/// </summary>
	private const string KEY_STUN = "StunSnowball";
	private const string KEY_STRONG = "StrongSnowball";

	private static int playerCoins;
	private static bool stunSnowballAvailable;
	private static bool strongSnowballAvailable;

	/// <summary>
	/// Items built with four arguments carry a small and a big price; the priceTag argument of the
	/// add methods selects which price is charged.
	/// </summary>
	public ShopItem Stun = new ShopItem ("StunSnowballs",
	                                     "Stun Snowballs - stun enemies\nfor short period.",
	                                     250,
	                                     50);
	public ShopItem Strong = new ShopItem ("StrongSnowballs",
	                                        "Ice Snowballs - penetrates\nthrough enemies, dealing damage.",
	                                        250,
	                                        50);
	public ShopItem IceCube = new ShopItem ("IceCubes",
    	                                    "Ice cubes - repair barriers.",
    	                                    250,
    	                                    50);
	/// <summary>
	/// Items built with three arguments get a big price of 0, and the buy methods charge only their
	/// small price.
	/// </summary>
	public ShopItem StunTrackball = new ShopItem ("StunTrackball",
	                                              "Stun Snowball - provides access\nto stun snowballs.",
 		                                          400);
	public ShopItem StrongTrackball = new ShopItem ("StrongTrackball",
	                                                "Ice Snowballs - provides access\nto ice snowballs.",
 		                                            1500);
	public ShopItem HandfulCoins = new ShopItem ("HandfulCoins",
	                                             "Buy handful Of coins",
	                                             1);
	public ShopItem ChestCoins = new ShopItem ("ChestCoins",
	                                           "Buy chest of coins",
	                                           2);

	private static Shop instance = null;
	/// <summary>
	/// The first call creates the instance, which runs Load and therefore also creates the
	/// PlayerParameters singleton if it does not exist yet.
	/// </summary>
	public static Shop getInstance()
	{
		if(instance == null) {
			instance = new Shop();
		}
		return instance;
	}
	
	private Shop()
	{
		Load();
	}

	private void Load ()
	{
		playerCoins = PlayerParameters.instance ().getPlayerCoins ();
		stunSnowballAvailable = (PlayerPrefs.GetInt (KEY_STUN) == 1) ? true : false;
		strongSnowballAvailable = (PlayerPrefs.GetInt (KEY_STRONG) == 1) ? true : false;
	}

	/// <summary>
	/// Reaching ICE_MASTER unlocks strong snowballs permanently as a side effect of this query, so
	/// the result can turn from false to true without a purchase.
	/// </summary>
	public bool isStrongSnowballAvailable ()
	{
		if (PlayerParameters.instance().getPlayerRank() >= PlayerRank.ICE_MASTER) {
			openStrongSnowball ();
		}
		return strongSnowballAvailable;
	}

	public bool isStunSnowballAvailable ()
	{
		// ICE_GUARD has the value 2, so every rank except RECRUIT passes this check and unlocks
		// stun snowballs.
		if (PlayerParameters.instance().getPlayerRank() >= PlayerRank.ICE_GUARD) {
			openStunSnowball ();
		}
		return stunSnowballAvailable;
	}
	
	public bool isBothSnowballsAvailable ()
	{
		// The && short-circuits, so if strong snowballs are locked, the stun check and its
		// possible rank unlock are skipped.
		return isStrongSnowballAvailable () && isStunSnowballAvailable ();
	}

	public void openStunSnowball ()
	{
		stunSnowballAvailable = true;
		PlayerPrefs.SetInt (KEY_STUN, 1);
		PlayerPrefs.Save ();
	}

	public void openStrongSnowball ()
	{
		strongSnowballAvailable = true;
		PlayerPrefs.SetInt (KEY_STRONG, 1);
		PlayerPrefs.Save ();
	}

	public void buyStunSnowball (int coins)
	{
		// The availability check can unlock the type by rank before any charge, so a player who
		// already qualifies by rank is never charged. For example, a RECRUIT with 400 coins pays
		// 400 and gets the type unlocked.
		if (coins >= StunTrackball.getPriceSmall () && !isStunSnowballAvailable ()) {
    		PlayerParameters.instance ().decreaseCoins (StunTrackball.getPriceSmall ());
			stunSnowballAvailable = true;
			PlayerPrefs.SetInt (KEY_STUN, 1);
			PlayerPrefs.Save ();
		}
	}

	public void buyStrongSnowball (int coins)
	{
		if (coins >= StrongTrackball.getPriceSmall () && !isStrongSnowballAvailable ()) {
    		PlayerParameters.instance ().decreaseCoins (StrongTrackball.getPriceSmall ());
			strongSnowballAvailable = true;
			PlayerPrefs.SetInt (KEY_STRONG, 1);
			PlayerPrefs.Save ();
		}
	}

	public void addIceCube (int coins, int iceCubes, bool priceTag)
	{
		// priceTag false charges the small price and true charges the big price; for IceCube that
		// is 250 or 50.
		int price = (!priceTag)? IceCube.getPriceSmall () : IceCube.getPriceBig ();
		// The check uses the coins argument, not the stored balance, so the caller decides which
		// balance is compared; iceCubes is added exactly as passed.
		if (coins >= price) {
			PlayerParameters.instance().increaseIceResource (iceCubes);
			PlayerParameters.instance ().decreaseCoins (price);
			iceCubes++;
			coins -= price;
			return;
		}
	}
	
	public void addStunSnowballs (int coins, int stunSnowballs, bool priceTag)
	{
		int price = (!priceTag)? Stun.getPriceSmall () : Stun.getPriceBig ();
		// Stun packs are sold only once the type is available, and that availability check may
		// itself unlock the type by rank.
		if (coins >= price && isStunSnowballAvailable ()) {
			PlayerParameters.instance().addStunSnowballs (stunSnowballs);
			PlayerParameters.instance ().decreaseCoins (price);
			stunSnowballs++;
			coins -= price;
			return;
		}
	}
	
	public void addStrongSnowballs (int coins, int strongSnowballs, bool priceTag)
	{
		int price = (!priceTag)? Strong.getPriceSmall () : Strong.getPriceBig ();
		if (coins >= price && isStrongSnowballAvailable ()) {
			PlayerParameters.instance().addStrongSnowballs (strongSnowballs);
			PlayerParameters.instance ().decreaseCoins (price);
			strongSnowballs++;
			coins -= price;
			return;
		}
	}
}

/// <summary>
/// Holds an immutable shop entry: an internal name, a display title and two prices.
/// </summary>
public class ShopItem
{
	private string name;
	private string title;
	private int price_small;
	private int price_big;

	public ShopItem (string nName, string nTitle, int n_price_small, int n_price_big)
	{
		name = nName;
		title = nTitle;
		price_small = n_price_small;
		price_big = n_price_big;
	}

	public ShopItem (string nName, string nTitle, int n_price_small) : this (nName, nTitle, n_price_small, 0)
	{
	}

	public string getName ()
	{
		return name;
	}

	public string getTitle ()
	{
		return title;
	}

	public int getPriceSmall ()
	{
		return price_small;
	}

	public int getPriceBig ()
	{
		return price_big;
	}
}
