/*
 * Spawns the hit effect and deals damage but keeps the snowball alive, so it continues through its
 * targets.
 */
using UnityEngine;
public class StrongSnowball : Snowball
{
	protected override void onHitCreature (Creature creature)
	{
		Instantiate (destroyOnHitEffect, transform.position, Quaternion.identity);
		creature.harm (damage);
	}

	protected override void onHitBuilding (Building building)
	{
		Instantiate (destroyOnHitEffect, transform.position, Quaternion.identity);
		building.harm (damage);
	}
	
}
