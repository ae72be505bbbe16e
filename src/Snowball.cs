/*
 * Moves a thrown snowball along an arc computed by hand rather than by physics forces, scales it
 * with height and applies damage on collision. setDamage fixes the damage, throwBall starts the
 * flight, and collisions with the thrower's own team are ignored. Subclasses change what a hit
 * does by overriding the two virtual handlers.
 */
using System;
using UnityEngine;

public class Snowball : MonoBehaviour
{
	public GameObject destroyOnHitEffect;
	public GameObject destroyOnMissEffect;
	//	скорость снэжка в первый кадр
	private	static Vector3 THROW_FORCE = new Vector3 (11, 0, 11);
	
	protected float damage;
	public float baseDamage = 5;
	private Vector3 startPosition;
	private Vector3 initialScale;
	private Vector3 startSpeed = Vector3.zero;
		
	private float timeScale = 0.25f;
	private float timeSpentAlive = 0;
	
	private bool isPlayerTeam = false;
	/// <summary>
	/// The rank is read when the component is created, and its enum value of 1 to 5 becomes a flat
	/// damage bonus.
	/// </summary>
	private float rankDamageModificator = (float)PlayerParameters.instance ().getPlayerRank ();
	
	
	public void setDamage (float damage)
	{
		// For example, baseDamage 5, an argument of 3 and rank STORM_TROOPER (3) give 11.
		this.damage = baseDamage + damage + rankDamageModificator;
	}
	
	//Reaction on collision fix
	public void setPlayerTeam (bool isPlayerTeam)
	{
		this.isPlayerTeam = isPlayerTeam;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeSpentAlive += Time.deltaTime;
		
		// Destroy only takes effect after the current frame, so the rest of Update still runs for
		// this frame.
		if (this.transform.position.y < 0) {
			removeMeGround ();
		}
		
		// scaledTime is a quarter of real time. With vertical speed 1.5 and a = 4.9, the height is
		// y0 + 1.5s − 4.9s², which peaks about 0.115 above the start at s ≈ 0.153 (about 0.61 real
		// seconds). Starting from y0 = 0, the snowball drops below ground at s ≈ 0.306, about 1.22
		// seconds. Horizontal speed is 11 per scaled unit, or 2.75 per real second.
		float scaledTime = timeSpentAlive * timeScale;
		float a = 4.9f;
		float jumpSpeed = startSpeed.y;
	
        float H = startPosition.y + jumpSpeed * scaledTime - a * scaledTime * scaledTime;
				
        float x = startPosition.x + startSpeed.x * scaledTime;
        float z = startPosition.z + startSpeed.z * scaledTime;
		this.transform.position = new Vector3 (x, H, z);
       
		// The scale grows with the cube of the height ratio: at the apex of a throw from y0 = 0
		// the width is 1.115³ ≈ 1.39 times the initial width, while the y scale stays 1.
		float scaleX = Mathf.Pow ((1 + H) / (1 + startPosition.y), 3);
		float scaleZ = Mathf.Pow ((1 + H) / (1 + startPosition.y), 3);
		transform.localScale = new Vector3 (initialScale.x * scaleX,
                                            1,
		                                    initialScale.z * scaleZ);
	}
	
	public void throwBall (Vector3 direction)
	{
		// Only the horizontal aim counts; Vector3.Scale then multiplies the normalized x and z by
		// 11. This records the current position and scale as the start, so it must be called after
		// the snowball is placed.
		direction.y = 0;
		startSpeed = Vector3.Scale (direction.normalized, THROW_FORCE);
		startSpeed.y = 1.5f;
		timeSpentAlive = 0;
		startPosition = this.transform.position;
		this.initialScale = transform.localScale;
	}
	
	private void removeMeGround ()
	{
		Instantiate (destroyOnMissEffect, transform.position, Quaternion.identity);
		Destroy (this.gameObject);
	}

	private void removeMeHit ()
	{
		Instantiate (destroyOnHitEffect, transform.position, Quaternion.identity);
		Destroy (this.gameObject);
	}
	
	protected virtual void onHitCreature (Creature creature)
	{
		creature.harm (damage);
		removeMeHit ();
	}

	protected virtual void onHitBuilding (Building building)
	{
		building.harm (damage);
		removeMeHit ();
	}

	void OnCollisionEnter (Collision Other)
	{
//        ignore if snowball hit teammate
		if (isPlayerTeam && Other.gameObject.tag.Contains ("Player")) {
            return;
		}
		
		if (!isPlayerTeam && Other.gameObject.tag.Contains ("Enemy")) {
            return;
		}
		
		// Creature is checked before Building, so an object with both components is treated as a
		// creature.
		if (Other.gameObject.GetComponent (typeof(Creature)) != null) {
			Creature creature = (Creature)Other.gameObject.GetComponent (typeof(Creature));
			onHitCreature (creature);
		} else
		if (Other.gameObject.GetComponent<Building> () != null) {
			Building building = Other.gameObject.GetComponent<Building> ();
			onHitBuilding (building);
    			
		} 		
	}
}
