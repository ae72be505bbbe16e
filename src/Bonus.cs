/*
 * A collectible pickup. On Start it joins the Game bonus set, records its footprint on the x/z
 * plane for isTouched, and raises its rewards by player rank. apply gives those rewards to the
 * player and then calls onRemove, which takes it out of the set again.
 */
using UnityEngine;

public class Bonus : ScaleAnimation {
	new public int healValue;
	new public int iceCubes;
	new public int stunSnowballs;
	new public int strongSnowballs;
	new public int coins;
	private Rect rect;
	
	protected override void Start() {
		base.Start();
		
		Game.sharedInstance().addBonus(this);
		
		rect = new Rect(transform.position.x - 0.5f * renderer.bounds.size.x, transform.position.z - 0.5f * renderer.bounds.size.z, renderer.bounds.size.x, renderer.bounds.size.z);
		
		var playerParams = PlayerParameters.instance();
		
		var rank = playerParams.getPlayerRank();
		
		// Each check compares enum order, so a high rank passes several blocks and their raises
		// add up.
		if (rank.CompareTo(PlayerRank.ICE_GUARD) > 0)
		{
			coins = increaseValue(coins, 1);
			iceCubes = increaseValue(iceCubes, 1);
		}
		if (rank.CompareTo(PlayerRank.STORM_TROOPER) > 0)
		{
			strongSnowballs = increaseValue(strongSnowballs, 1);
			stunSnowballs = increaseValue(stunSnowballs, 1);
		}
		if (rank.CompareTo(PlayerRank.ICE_HUNTER) > 0)
		{
			coins = increaseValue(coins, 2);
			iceCubes = increaseValue(iceCubes, 2);
		}
		if (rank.CompareTo(PlayerRank.ICE_MASTER) > 0)
		{
			strongSnowballs = increaseValue(strongSnowballs, 2);
			stunSnowballs = increaseValue(stunSnowballs, 2);
		}
		
		// The raise is the rank's numeric value; as with every raise, a zero heal stays zero.
		healValue = increaseValue(healValue, (int)PlayerParameters.instance().getPlayerRank());
	}
	
	int increaseValue(int baseValue, int increase)
	{
		// Zero means the bonus grants none of that reward and stays zero; otherwise, for example,
		// 3 coins plus 1 gives 4.
		return baseValue != 0 ? baseValue + increase : 0;
	}
	
	public void apply() {
		Player p = Game.sharedInstance().player;
		
		p.heal(healValue);
		
		PlayerParameters playerParams = PlayerParameters.instance();
		
		// Snowball rewards count only when the shop reports that type available; heal, ice and
		// coins are always applied.
		if (Shop.getInstance().isStunSnowballAvailable()) {
			playerParams.addStunSnowballs(stunSnowballs);
		}
		
		if (Shop.getInstance().isStrongSnowballAvailable()) {
			playerParams.addStrongSnowballs(strongSnowballs);
		}
		
		playerParams.increaseIceResource(iceCubes);
		
		playerParams.increaseCoins(coins);
		
		onRemove();
	}
	
	public bool isTouched(Vector2 worldCoords) {
		return rect.Contains(worldCoords);
	}
	
	protected override void onRemove ()
	{
		Game.sharedInstance().removeBonus(this);
		
		base.onRemove ();
	}
}
