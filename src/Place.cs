/*
 * A seat a creature can book or occupy. takeIt records the creature, marks it as placed and moves
 * it over the seat; freeIt clears both. requestAnimation pulses the scale until stopAnimation
 * restores it.
 */
using UnityEngine;

public class Place : MonoBehaviour {
	public Creature taker;
	
	bool isAnimated;
	float animationTime;
		
	Vector3 initialScale;
	
	void Start () {
		if (taker != null)
		{
			takeIt(taker);
		}
		
		initialScale = transform.localScale;
	}
		
	void Update () {
		if (isAnimated)
		{
			animationTime += Time.deltaTime;
			
			// The scale is 1.1 times at the start and 1.35 times at 0.3 seconds. It then keeps
			// swinging between 0.85 and 1.35 every 1.2 seconds until stopped.
			transform.localScale = initialScale * easeOut(animationTime, 0.3f, 0.25f, 1.1f);
		}
	}
	
	float easeOut(float t, float d, float c, float b)
	{
		return c * Mathf.Sin(t / d * Mathf.PI/2) + b;
	}
	
	public void requestAnimation()
	{
		isAnimated = true;
		animationTime = 0;
		
		transform.localScale = initialScale;
	}
	
	public void stopAnimation()
	{
		isAnimated = false;
		
		transform.localScale = initialScale;
	}
	
	public void bookIt(Creature creature)
	{
		// This only reserves the seat: isFree turns false, but the creature is neither moved nor
		// given this place.
		taker = creature;
	}
	
	public void takeIt(Creature creature) {
		taker = creature;
		creature.setPlace(this);
		
		Vector3 position = transform.position;
		position.y = creature.transform.position.y;
		
		creature.transform.position = position;
	}
	
	public void freeIt() {
		if (taker == null)
			return;
		
		Creature creature = taker;
		taker = null;
		
		creature.setPlace(null);
	}
	
	public bool isFree() {
		return taker == null;
	}
}
