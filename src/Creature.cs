/*
 * Base for moving, fighting characters. Subclasses supply findInput to fill inputMovement and
 * inputRotation, and Update turns these into physics force and facing unless the creature is
 * stunned, dead or dragged. harm lowers health and starts the die coroutine. That coroutine calls
 * onDie, waits timeForDie, calls didDie and then destroys the object. Stuns and place changes also
 * set currentState, which subclasses and callers read through getState.
 */
using UnityEngine;
using System.Collections;

public abstract class Creature : MonoBehaviour {
	
	protected Vector3 inputMovement = Vector3.zero;
	protected Vector3 inputRotation = Vector3.zero;
	
	public BaseAnimation baseAnimation;
	public Parameters parameters;
	
	protected float currentHealth;
	
	public float timeForDie;
	
	public AudioClip onHitSound;
	public AudioClip onDieSound;
	
	public GameObject stunIndicator;
	
	private GameObject currentStunInd;
	
	private HealthBar healthBar;
	
	protected abstract void findInput();
	
	private Place place;
	
	public CreatureState currentState;
	
	protected bool mIsAttack;
	
	protected bool isDragging;
	
	protected virtual void Start () {
		baseAnimation.setCreature(this);
		currentHealth = parameters.maxHealth;
		healthBar = (HealthBar)GetComponent(typeof(HealthBar));
		healthBar.setMaxHealth(parameters.maxHealth);
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		baseAnimation.handleAnimation();	
		// Animation runs in every state; only input and movement pause.
		if (currentState != CreatureState.STUN && currentState != CreatureState.DEATH && !isDragging) {
			findInput();
			if (!rigidbody.isKinematic)
			{
				processMovement();
			}
		}
	}
	
	protected abstract void onDie();
	protected abstract void didDie ();
	
	void processMovement() {
		// Normalizing keeps diagonal input from pushing harder, and deltaTime scales the force to
		// the frame.
		rigidbody.AddForce(inputMovement.normalized * parameters.moveSpeed * Time.deltaTime);
		if (inputRotation != Vector3.zero) {
			transform.rotation = Quaternion.LookRotation(inputRotation);
		}
		
		if (inputMovement.magnitude > 0)
			currentState = CreatureState.WALK;
		else
			currentState = CreatureState.STAND;
	}
	
	public CreatureState getState() {
		return currentState;
	}
	
	public void setDraggingState(bool isDragging)
	{
		this.isDragging = isDragging;
	}
	
	public virtual void harm(float damage) {
		playbackOnHitSound();
		
		// Resist scales the hit and armor subtracts a flat amount; a hit weaker than armor does nothing.
		currentHealth -= Mathf.Max(0, (damage * (1 - parameters.resist)) - parameters.armor);
		healthBar.setCurrentHealth(currentHealth);
		
		// Only the first hit at or below zero health starts the die coroutine.
		if (currentHealth <= 0 && currentState != CreatureState.DEATH)
			StartCoroutine(die());
	}
	
	public virtual void heal(float val)
	{
		// Clamped to the range 0 to maxHealth, so healing beyond the maximum is lost.
		currentHealth = Mathf.Clamp(currentHealth + val, 0, parameters.maxHealth);
		healthBar.setCurrentHealth(currentHealth);
	}
	
	public void stunIt(float duration)
	{
		// A new stun replaces the old indicator, so the older coroutine no longer owns the current
		// one.
		if (currentStunInd != null)
			Destroy(currentStunInd);
		StartCoroutine(stunCoroutine(duration));
	}
	
	IEnumerator stunCoroutine(float duration)
	{
		currentState = CreatureState.STUN;
		
		Vector3 pos = transform.position;
		pos.y += 0.05f;
		pos.z += 0.1f;
		
		GameObject stunInd = (GameObject) Instantiate(stunIndicator, pos, Quaternion.identity);
		currentStunInd = stunInd;
		stunInd.transform.parent = transform;
		
		yield return new WaitForSeconds(duration);
		
		// Only the coroutine whose indicator is still current ends the stun, so overlapping stuns
		// last until the newest expires. The state check leaves DEATH, or any state set in the
		// meantime, alone.
		if (currentStunInd == stunInd)
		{
			Destroy(currentStunInd);
			currentStunInd = null;
			if (currentState == CreatureState.STUN)
			{
				currentState = CreatureState.STAND;
			}
		}
	}
	
	void playbackOnHitSound()
	{
		if (onHitSound == null)
			return;
		
		// Integer Random.Range excludes its maximum, so values 0 to 5 out of 0 to 99 play the
		// sound on about 6 hits in 100.
		bool shoudPlayback = Random.Range(0, 100) <= 5;
		
		if (shoudPlayback)
			audio.PlayOneShot(onHitSound);
	}
	
	protected void playbackOnDieSound()
	{
		if (onDieSound == null)
			return;
		
		audio.PlayOneShot(onDieSound);
	}
	
	IEnumerator die() {
		if (currentStunInd != null) 
		{
			Destroy(currentStunInd);
			currentStunInd = null;
		}
		
		healthBar.hide();
		onDie();
		// onDie runs before the state becomes DEATH; removing the collider stops further physical
		// contact.
		currentState = CreatureState.DEATH;
		Destroy(collider);
		mIsAttack = false;
		yield return new WaitForSeconds(timeForDie);
		didDie();
		Destroy(gameObject);
	}
	
	public bool isAttack() {
		return mIsAttack;
	}
	
	public void setPlace(Place newPlace) {
		place = newPlace;
		// Clearing the place gives STAND and any place gives IN_BUILDING, whatever the state was
		// before.
		if (place == null)
			currentState = CreatureState.STAND;
		else
			currentState = CreatureState.IN_BUILDING;
	}
	
	public Place getCurrentPlace() {
		return place;
	}
}
