/*
 * Drags a creature between Places on a set of buildings. Construction records the start position,
 * marks the creature as dragging and starts every place's animation. update makes the creature
 * follow the pointer on x and z. finish snaps the creature into the first place within 0.3 units,
 * or sends it back to the start. abort always sends it back. Both finish and abort end dragging
 * and stop the place animations.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveCreatureOperation : Operation {

    private Creature creature;
    private Vector3 initialPosition;

    private HashSet<Building> buildings;

    public MoveCreatureOperation(Creature creature, HashSet<Building> buildings) {
        this.creature = creature;
        this.initialPosition = this.creature.transform.position;
        this.creature.setDraggingState (true);
        this.buildings = buildings;
        foreach (Building building in buildings) {
			foreach(Place place in building.places) {
				place.requestAnimation();
			}
		}
    }

    public override void update(Vector3 position) {
        if (creature == null) { return; }
        // Keeps the creature's height and moves only x and z.
        Vector3 target = creature.transform.position;
        target.x = position.x;
        target.z = position.z;
        creature.transform.position = target;     
    }

    public override void finish(Vector3 position) {		
        placeCreature ();
        creature.setDraggingState (false);
        foreach (Building building in buildings) {
			foreach(Place place in building.places) {
				place.stopAnimation();
			}
		}
    }

    public override void abort() {
        creature.transform.position = this.initialPosition;
        creature.setDraggingState (false);
        foreach (Building building in buildings) {
			foreach(Place place in building.places) {
				place.stopAnimation();
			}
		}
    }
    
    private void placeCreature() {
        Vector3 creaturePos = creature.transform.position;

		foreach (Building building in buildings) {
			foreach (Place place in building.places) {
				Vector3 placePos = place.transform.position;
				// Equal heights make the 0.3 test a horizontal distance.
				placePos.y = creaturePos.y;

        		if ((placePos - creaturePos).magnitude < 0.3f) {

                	// A free place means the creature leaves its old place, if it had one, and
                	// takes the new one.
                	if (place.isFree()) {

						Place currentPlace = creature.getCurrentPlace ();
						if (currentPlace != null) {
                			currentPlace.freeIt ();
                		}
                		place.takeIt(creature);

            		} else {

                		Place currentPlace = creature.getCurrentPlace ();
                		Creature anotherCreature = place.taker;
                		// An occupied place swaps the two creatures. Both places are freed before
                		// either is taken again.
                		if (currentPlace != null) {
                    		currentPlace.freeIt ();
                    		place.freeIt();                
                    		place.takeIt (creature);
                    		currentPlace.takeIt (anotherCreature);
                		} else {
                    		place.freeIt ();                
                    		place.takeIt (creature);
                		    // If the dragged creature had no place, the displaced occupant is
                		    // moved to the dragged creature's start position without a place.
                		    anotherCreature.transform.position = initialPosition;
                		}  
            		}
            		// The first place in range wins, and any later places are not checked.
            		return;
				}
			}        		
		}
		// Reached only when no place is within range.
		creature.transform.position = initialPosition;
    }
}
