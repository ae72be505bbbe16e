/*
 * Enemy fighter driven by the Creature update loop. While off screen, findInput picks a random
 * player-team target and walks toward it. Once visible, it attacks when isReadyToAttack allows: it
 * stops and throws if the target is in range and approaches otherwise. Update bounces movement off
 * the visible area's sides and a lower z limit. Obstacle collisions steer it sideways for two
 * seconds, and on death it adds score and body count and may drop a bonus prefab.
 */
using UnityEngine;
using System.Collections;

public class Enemy : SnowballFighter {
	Creature target;
	bool isAvoidingObstacles = false;
	Transform myTransform;
	
	protected override void Start () {
		base.Start();
		
		Game.sharedInstance().addEnemy(this);
		
		inputRotation = -Vector3.forward;
		
		myTransform = transform;
		Debug.Log("Start");
	}
	
	protected override void Update () {
		base.Update();
		
		// Flipping only the component heading outward turns the enemy back without stopping it;
		// the last check catches motion below z -0.35.
		if (myTransform.position.x >= VisibleArea.right && inputMovement.x > 0)
		{
			inputMovement.x = -inputMovement.x;
		} else if (myTransform.position.x <= VisibleArea.left && inputMovement.x < 0)
		{
			inputMovement.x = -inputMovement.x;
		} else if (myTransform.position.z <= -0.35f && inputMovement.z < 0)
		{
			inputMovement.z = -inputMovement.z;
		}
	}
	
	protected override void findInput() {
		if (VisibleArea.isVisible(myTransform.position))
		{
			if(isReadyToAttack()) {
				handleAttack();
			}
		}
		else if (target != null)
		{
			moveToSelectedTarget();
		}
		else
		{
			target = findTarget();
		}
	}
	
	private void handleAttack()
	{
		if (target == null)
		{
			target = findTarget();
		}
		else if ((target.transform.position - transform.position).magnitude <= parameters.attackRange)
		{
			inputMovement = Vector3.zero;
			throwSnowballInDirection(target.transform.position - transform.position);
		}
		else
		{
			moveToSelectedTarget();
		}
	}
	
	Creature findTarget()
	{
		return Game.sharedInstance().getRandomPlayerTeamMember();
	}
	
	public void moveIntoDirection(Vector3 direction)
	{
		// Height is dropped so the force stays on the ground plane.
		direction.y = 0;
		inputMovement = direction;
	}
	
	void moveToSelectedTarget()
	{
		// While avoiding an obstacle, the escape direction is kept instead of steering back at the
		// target.
		if (isAvoidingObstacles) {
			return;
		} 
		
		moveIntoDirection(target.transform.position - transform.position);
	}
	
	protected override void onAttackEnd() {
		inputMovement.x = Random.Range(-1f, 1f);
		inputMovement.z = Random.Range(-1f, 1f);
	}

	protected override void onDie ()
	{
		playbackOnDieSound();
		
		Game.sharedInstance().removeEnemy(this);
		PlayerParameters.instance().increaseScore(parameters.exp);
		
		PlayerParameters.instance().incrementBodyCount();
	}
	
	protected override void didDie ()
	{
		// The chance grows with wave and rank: wave 2 at rank value 4 gives 5 * 2 * 2 = 20, so 20
		// of the 100 values drop a prize.
		bool shouldDropPrize = Random.Range(0, 100) < 5 * 
		                       SurvivalLevelManager.getWaveNumber() * Mathf.Sqrt((float)PlayerParameters.instance().getPlayerRank());
		
		if (!shouldDropPrize) {
			return;
		}
		
		var prizes = Game.sharedInstance().bonusPrefabs;
		var prizeIdx = 0;
		
		// Integer Random.Range excludes its upper bound, so index 0 is possible only when stun
		// snowballs are available, and the last index only when strong snowballs are.
		if (Shop.getInstance().isStunSnowballAvailable())
		{
			if (Shop.getInstance().isStrongSnowballAvailable())
			{
				prizeIdx = Random.Range(0, prizes.Length);
			}
			else
			{
				prizeIdx = Random.Range(0, prizes.Length - 1);
			}
		}
		else
		{
			if (Shop.getInstance().isStrongSnowballAvailable())
			{
				prizeIdx = Random.Range(1, prizes.Length);
			}
			else
			{
				prizeIdx = Random.Range(1, prizes.Length - 1);
			}
		}
		var toInstantiate = prizes[prizeIdx];
		Instantiate(toInstantiate, transform.position, Quaternion.identity);
	}
	
	void OnCollisionEnter(Collision Other)
	{
		if (Other.gameObject.tag.Equals("Obstacle"))
		{
			StartCoroutine(avoidObstacle(Other.gameObject));
		}
	}
	
	IEnumerator avoidObstacle(GameObject obstacle)
	{
		isAvoidingObstacles = true;
		Vector3 direction = transform.position - obstacle.transform.position;
		// With z zeroed, the escape runs along x only.
		direction.z = 0;
		moveIntoDirection(direction);
		yield return new WaitForSeconds(2);
		isAvoidingObstacles = false;
	}
}
