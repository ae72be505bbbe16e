/*
 * Adds snowball throwing to a Creature through one active SnowballHolder, which supplies the
 * reload timer, remaining count and prefab. A throw request is accepted only when the holder is
 * reloaded and not empty. A coroutine then freezes the reload timer during the wind-up and spawns
 * and launches the snowball. It then restarts the reload, spends one snowball and, after a further
 * delay, calls onAttackEnd.
 */
using UnityEngine;
using System.Collections;

public abstract class SnowballFighter : Creature
{
	/// <summary>
	/// Needs at least two entries: index 0 is the wind-up before the snowball appears, and index 1
	/// is the time after release before the attack flag is cleared.
	/// </summary>
	public float[] throwAnimationTimes;
	public float delayAfterAttack;
	
	private SnowballHolder activeHolder;
	
	protected SnowballFighter ()
	{
	}
	
	void Awake ()
	{
		// Every fighter starts with its own new simple holder, whose count is unlimited.
		setActiveHolder (SnowballsFactory.getSimpleSnowballsHolder ());
	}
	
	protected override void Update ()
	{
		base.Update ();
		activeHolder.update ();
	}
	
	public void setActiveHolder (SnowballHolder holder)
	{
		// Passing the current holder is a no-op, so reselecting it does not restart its reload.
		if (activeHolder == holder) {
			return;
		}
		activeHolder = holder;
		// For example, a stun holder's 1.5 times a modifier of 0.8 gives 1.2; reload then resets
		// the timer to 0, so every switch costs a full reload.
		activeHolder.reloadTime = activeHolder.baseReloadTime * parameters.reloadTimeModifier;
		activeHolder.reload ();
	}
	
	public SnowballHolder getActiveHolder ()
	{
		return activeHolder;
	}
	
	public bool isReadyToAttack ()
	{
		return activeHolder.isReloaded ();
	}
	
	public bool readyToThrow ()
	{
		// The simple holder's count is infinite and stays infinite after each decrement, so it
		// never blocks a throw.
		return (activeHolder.isReloaded () && activeHolder.count > 0);
	}
	
	public void throwSnowballInDirection (Vector3 direction)
	{
		if (!readyToThrow ())
			return;
		
		if (activeHolder == null) {
			setActiveHolder (SnowballsFactory.getSimpleSnowballsHolder ());
		}
		
		//		Dispersion fix
		float throwDispersion = parameters.throwDispersion;
		// The spread is relative: each component is multiplied by 1 plus a random r. With
		// dispersion 0.1 and x = 4, x ends between 3.6 and 4.4, while a component of 0 stays 0.
		direction.x += direction.x * Random.Range (-throwDispersion, throwDispersion);
		direction.z += direction.z * Random.Range (-throwDispersion, throwDispersion);
		
		StartCoroutine (startThrowInDirection (direction, activeHolder.getSnowballPrefab ()));
	}
	
	private IEnumerator startThrowInDirection (Vector3 direction, GameObject snowballPrefab)
	{
		//Animation
		mIsAttack = true;
		// stop holds the timer at zero during the wind-up, so isReloaded stays false and no second
		// throw can start.
		activeHolder.stop ();
    	yield return new WaitForSeconds (throwAnimationTimes [0]);
		// The spawn point lies 0.05 units from the centre, along inputRotation turned 90° about
		// the vertical axis, and 0.05 units lower.
		Vector3 position = (Quaternion.AngleAxis (90, Vector3.up) * (inputRotation));
		position = transform.position + position.normalized * 0.05f;
		position.y -= 0.05f;
		
		GameObject objCreatedBullet = (GameObject)Instantiate (snowballPrefab, 
		                                                       position, Quaternion.LookRotation (inputRotation));
		
		if (this.collider != null) {
			// Disables collision between the snowball and the thrower so the snowball cannot hit
			// the thrower at spawn.
			Physics.IgnoreCollision (objCreatedBullet.collider, this.collider);
			Snowball snowball = objCreatedBullet.GetComponent<Snowball> ();
			snowball.setDamage (parameters.baseDamage);
			snowball.setPlayerTeam (gameObject.tag.Contains ("Player"));
			snowball.throwBall (direction);
    		yield return new WaitForSeconds (throwAnimationTimes [1]);
			
			mIsAttack = false;
			// Restarts the reload timer; one snowball is spent only after release, not when the
			// request is accepted.
			activeHolder.reload ();
			activeHolder.count -= 1;
    		yield return new WaitForSeconds (delayAfterAttack);
			onAttackEnd ();
		}
	}
	
	// Fix for strong snowball
	public void throwSnowballToPosition (Vector3 targetPosition)
	{
		if (!readyToThrow ())
			return;
		
		if (activeHolder == null) {
			setActiveHolder (SnowballsFactory.getSimpleSnowballsHolder ());
		}
		
		//		Dispersion fix
		float throwDispersion = parameters.throwDispersion;
		// Unlike the relative spread above, this adds an absolute offset of up to ±2 × dispersion
		// world units; a dispersion of 0.1 gives ±0.2.
		targetPosition.x += 2 * Random.Range (-throwDispersion, throwDispersion);
		targetPosition.z += 2 * Random.Range (-throwDispersion, throwDispersion);
		
		StartCoroutine (startThrowToPosition (targetPosition, activeHolder.getSnowballPrefab ()));
	}
	
	public IEnumerator startThrowToPosition (Vector3 targetPosition, GameObject snowballPrefab)
	{
		mIsAttack = true;
		activeHolder.stop ();
		//Animation
    	yield return new WaitForSeconds (throwAnimationTimes [0]);
		Vector3 snowballPos = (Quaternion.AngleAxis (90, Vector3.up) * (inputRotation));
		snowballPos = transform.position + snowballPos.normalized * 0.05f;
		snowballPos.y -= 0.05f;

		// throwBall flattens and normalizes this vector, so only the horizontal bearing to the
		// target is used, not its distance.
		Vector3 throwDirection = targetPosition - snowballPos;
		
		if (this.collider != null) {
			GameObject objCreatedBullet = (GameObject)Instantiate (snowballPrefab, 
	    		                                                   snowballPos, Quaternion.LookRotation (inputRotation));
			Physics.IgnoreCollision (objCreatedBullet.collider, this.collider);
			Snowball snowball = objCreatedBullet.GetComponent<Snowball> ();
			snowball.setDamage (parameters.baseDamage);
			snowball.setPlayerTeam (gameObject.tag.Contains ("Player"));
			
			snowball.throwBall (throwDirection);
		
			yield return new WaitForSeconds (throwAnimationTimes [1]);
			
			mIsAttack = false;
			activeHolder.reload ();
			activeHolder.count -= 1;
    		yield return new WaitForSeconds (delayAfterAttack);
			onAttackEnd ();
		}
	}

	protected virtual void onAttackEnd()
	{
	}
}
