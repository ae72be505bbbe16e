/*
 * AI teammate that joins the player's team and starts in the IN_BUILDING state. On each input step
 * it keeps its target while it exists and stays within attackRange, and otherwise asks Game for
 * the nearest enemy. It throws straight at the target only while the target's position is inside
 * the visible area, and a step spent picking a new target throws nothing.
 */
using UnityEngine;

public class PlayerHelper : SnowballFighter {
    
    private Creature currentTarget = null;
    
	protected override void Start() {
        
		base.Start();
        Game.sharedInstance().addPlayerTeamMember(this);
        currentState = CreatureState.IN_BUILDING;
        inputRotation = Vector3.forward;
	
    }
    
    protected override void findInput() {
      
          // Unity's overloaded == also treats a destroyed target as null, so a destroyed enemy
          // triggers a new search.
          if(currentTarget == null || (transform.position - currentTarget.transform.position).magnitude > parameters.attackRange) {
            findTarget();  
          } else if(VisibleArea.isVisible(currentTarget.transform.position)){
              throwSnowballInDirection(currentTarget.transform.position - transform.position);
          }
    }
    
    void findTarget(){
        
        currentTarget = Game.sharedInstance().getNearestEnemy(transform.position);
    }
    
    protected override void onDie() {
		
        Game.sharedInstance().removePlayerTeamMember(this);

    
	}
    
    protected override void didDie() {
        
    }
    
    
}
