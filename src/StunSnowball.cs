/*
 * Stuns a creature for a random 1 to 2.5, then hits normally.
 */
using UnityEngine;

public class StunSnowball : Snowball
{
	protected override void onHitCreature (Creature creature)
	{
		creature.stunIt (Random.Range (1f, 2.5f));
		base.onHitCreature (creature);
	}
}
