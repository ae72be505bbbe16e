/*
 * The player character, which steps along x toward a destination set by input while staying inside
 * the visible area. It forwards every health change to a PlayerStatsIndicator on the same object.
 * In Start it pins itself near the bottom edge, raises its max health and registers with Game as
 * the player and a team member. moveToXPosition only records a target, and findInput moves toward
 * it one step at a time until it snaps onto the target.
 */
using UnityEngine;

public class Player : SnowballFighter {
	
    /// <summary>
    /// Cached position. Only its x is rewritten while moving, so the y and z set in Start stay
    /// fixed.
    /// </summary>
    private Vector3 posVector;
    PlayerStatsIndicator playerHealthIndicator;
    Vector3 throwPosition;
    float destXPosition = 0;
	
    /// <summary>
    /// Set by moveToXPosition and cleared once the step snaps onto destXPosition.
    /// </summary>
    bool isMoveToPos = false;
    Transform myTransform;

	protected override void Start() {
		
		base.Start();
        
        Vector3 position =  transform.position;
        // Places the player 0.17 above the bottom edge of the visible area along z.
        position.z = VisibleArea.bottom + 0.17f;
        transform.position = position;
        
        
        playerHealthIndicator = GetComponent<PlayerStatsIndicator>();
 
        
        // Uses +=, so it adds the rank as an int plus the "MaxHelpers" value on top of the
        // inspector value each time Start runs.
        parameters.maxHealth +=  (int)PlayerParameters.instance().getPlayerRank() + PlayerParameters.instance().getMaxValue("MaxHelpers");
		
        playerHealthIndicator.maxHealth = parameters.maxHealth;
        playerHealthIndicator.updateHealth(currentHealth);
		
		Game.sharedInstance().player = this;
		Game.sharedInstance().addPlayerTeamMember(this);
		
        posVector = transform.position;
        
        inputRotation = Vector3.forward;
        
        // z sits at 80% of the top edge, and x is filled in per throw by throwSnowballToXPosition.
        throwPosition = new Vector3(0 , 0, VisibleArea.top * 0.8f );
        myTransform = transform;
        
    }
	
  
	protected override void Update() {
		base.Update();	
		
	}
	
	protected override void findInput() {
           	
        if(isMoveToPos) {
			moveInDirection(destXPosition - myTransform.position.x, destXPosition);
		}
	}
	
	float moveInDirection(float xDirection, float maxPos) {
		xDirection = Mathf.Sign(xDirection);
		if (xDirection != 0) {
		    float x = myTransform.position.x;
            
            float speedModifier = 1;
            
            // Slows down inside 0.1 of the target. Example: 0.05 away gives speedModifier 0.25.
            if(Mathf.Abs(x - maxPos) < 0.1f){
                speedModifier = 5f * Mathf.Abs(x - maxPos);
            }
            
			// Example: moveSpeed 1 and deltaTime 0.02 give a step of 0.02 per frame at full speed.
			float delta = xDirection * parameters.moveSpeed * Time.deltaTime * speedModifier;
			currentState = CreatureState.WALK;
            
            
            
		    float newX = Mathf.Clamp(posVector.x + delta, VisibleArea.left, VisibleArea.right);
            
            
            // Snaps onto the target when the step reaches within 0.003 of it from either side,
            // then stops moving and sets STAND.
            if( x < maxPos && (newX + 0.003f > maxPos)){
                newX = maxPos;
                isMoveToPos = false;
                currentState = CreatureState.STAND;
            } else if ( x > maxPos && (newX - 0.003f < maxPos)) {
                
                isMoveToPos = false;
                newX = maxPos ;
                currentState = CreatureState.STAND;
            }
            
			posVector.x = newX; 
			myTransform.position = posVector;
			
            
            return delta;
		} else {
			currentState = CreatureState.STAND;
		}
        return 0;
	}
    
    public void moveToXPosition(float xPos){
        
        // Requests within 0.01 of the current destination are ignored, so repeated drags to nearly
        // the same spot do not restart the move.
        if(Mathf.Abs(xPos - destXPosition) < 0.01f){
            return;
        }

        isMoveToPos = true;
        destXPosition = xPos;
    }
    
    public void throwSnowballToXPosition(float position){
        if(!readyToThrow()) {
            return;
        }
        
        // position is a fraction of the visible width. Example: left = -2, width 4 and position
        // 0.25 aim at x = -1.
        throwPosition.x = VisibleArea.left + VisibleArea.width() * position;
        throwSnowballToPosition(throwPosition);
    }
    
    /// <summary>
    /// Removes the player from the team and then tells Game that the player died.
    /// </summary>
    protected override void onDie() {
		
        playbackOnDieSound();
        Game.sharedInstance().removePlayerTeamMember(this);
        Game.sharedInstance().playerDidDie();
    
	}
    
    protected override void didDie() {
        
    }
    
    public override void harm(float damage) {
        base.harm(damage);
   
        // Refreshes the indicator after the base class has changed currentHealth, as heal below
        // does too.
        playerHealthIndicator.updateHealth(currentHealth);
       
    }
    
     public override void heal(float value) {
            base.heal(value);
         playerHealthIndicator.updateHealth(currentHealth);
    }
    
    
}
