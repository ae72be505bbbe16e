/*
 * Multi-touch counterpart of the mouse control, keeping a separate control state for each finger.
 * Every frame, each active touch is routed by its phase to down, move or up handling. A finger's
 * state lives in the fingers table keyed by fingerId, and a finger that starts a repair keeps its
 * button in repairedByFinger. Several fingers can therefore switch snowballs, repair buildings and
 * steer the player in the same frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputTouchControl : InputControlDelegate {
    
    Player player;
    SnowballSelector snowballSelector;
    HashSet<Bonus> bonuses;
    HashSet<BuildingPopupMenu> repairButtons;
    BuildingPopupMenu currentlyRepaired;
    /// <summary>
    /// Entries are overwritten by a later repair with the same fingerId and are never removed.
    /// </summary>
    Hashtable repairedByFinger = new Hashtable();
    /// <summary>
    /// Holds boxed TouchControlState values. A release sets the entry back to NONE, but keys are
    /// never removed.
    /// </summary>
    Hashtable fingers = new Hashtable();

    public InputTouchControl(GameInputControl owner){
        player = owner.player;
        snowballSelector = owner.snowballSelector.GetComponent<SnowballSelector>();
        snowballSelector.setPlayer(player);
        bonuses = Game.sharedInstance().bonuses;
        repairButtons = Game.sharedInstance().repairButtons;
    }
    
    /// <summary>
    /// Does nothing, so per-finger states survive an abort.
    /// </summary>
    public override void abort() {

    }
    
    public override void handleInput() {
        foreach (var touch in Input.touches)
        {
            handleOther(touch);
        }
    }
    
    /// <summary>
    /// Uses the same 0.5 z band and the 0.1 and 0.3 x tolerances as the mouse control, but a miss
    /// leaves the finger in MOVEMENT rather than NONE.
    /// </summary>
    void handleMovementAndFire(Vector3 touchPos, int fingerId){
        Vector3 playerPos = player.transform.position;
        
        if(Mathf.Abs(touchPos.z - playerPos.z) < 0.5f) {
            float xDifference = Mathf.Abs(playerPos.x - touchPos.x);
            // Unboxing needs an entry for this finger; every path here runs after
            // checkMouseButtonDown or handleOther has stored one.
            TouchControlState state = (TouchControlState)fingers[fingerId];
            if(state == TouchControlState.ATTACK && xDifference < 0.3f) {
                player.throwSnowballInDirection(Vector3.forward);
            } else if ( xDifference < 0.1f) {
                fingers[fingerId] = TouchControlState.ATTACK;
                player.throwSnowballInDirection(Vector3.forward);
            } else {
                fingers[fingerId] = TouchControlState.MOVEMENT;
            }
            player.moveToXPosition(touchPos.x);
        }

    }
    
    /// <summary>
    /// The phase decides the handler.
    /// </summary>
    void handleOther(Touch touch){
        // A finger first seen after its Began phase, e.g. one put down while a dialog was up,
        // starts as NONE.
        if(!fingers.ContainsKey(touch.fingerId)) fingers[touch.fingerId] = TouchControlState.NONE;
        if(touch.phase == TouchPhase.Began) {
            checkMouseButtonDown(touch);
        } else if (touch.phase == TouchPhase.Moved) {
            checkMouseButtonMove(touch);
        } else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
            checkMouseButtonUp(touch);
        } else {
            // Stationary touches land here, so a finger held still keeps moving the player and
            // firing.
            checkMouseButtonMove(touch);
        }

    }
    
    void checkMouseButtonDown(Touch touch) {
        Vector3 touchPos = (Vector3)touch.position;
        Vector3 fingerPos = Camera.main.ScreenToWorldPoint(touchPos);
        Vector2 relativePos = new Vector2(fingerPos.x, fingerPos.z);
        
        Bonus bonus = null;
        // Reset first, so a state left by an earlier touch with the same fingerId cannot leak into
        // this one.
        fingers[touch.fingerId] = TouchControlState.NONE;
        
        if(snowballSelector.interceptTouchEvent(relativePos, CustomEventType.TOUCH_DOWN)) {
            Debug.Log("Handle snowball switch");
            fingers[touch.fingerId] = TouchControlState.SWITCH_SNOWBALL;
        } else if ( (bonus = touchedBonus(relativePos)) != null) {
            Debug.Log("handle take bonus");
            bonus.apply();
            fingers[touch.fingerId] = TouchControlState.TAKE_BONUS;
        } else if( repairBuilding(relativePos) ) {
            // Each finger keeps the repair button it touched, so two fingers can repair two buildings.
            repairedByFinger[touch.fingerId] = currentlyRepaired;
            Debug.Log("handle reparit building");
            fingers[touch.fingerId] = TouchControlState.REPAIR_BUILDING;
        } else {
            Debug.Log("Handle movement and fire");
            handleMovementAndFire(fingerPos, touch.fingerId);
        }
    }

    void checkMouseButtonMove(Touch touch){
        Vector3 touchPos = (Vector3)touch.position;
        Vector3 fingerPos = Camera.main.ScreenToWorldPoint(touchPos);
        Vector2 relativePos = new Vector2(fingerPos.x, fingerPos.z);
        
        // TAKE_BONUS ignores movement, so a finger that took a bonus cannot steer until it is
        // lifted.
        TouchControlState state = (TouchControlState)fingers[touch.fingerId];
        if(state == TouchControlState.SWITCH_SNOWBALL){
            snowballSelector.update(relativePos);
        } else if(state == TouchControlState.TAKE_BONUS) {
            //no move
        } else if( state == TouchControlState.REPAIR_BUILDING) {
            ((BuildingPopupMenu)repairedByFinger[touch.fingerId]).update(relativePos);
        } else {
            handleMovementAndFire(fingerPos, touch.fingerId);
        }
    }

    void checkMouseButtonUp(Touch touch){
         Vector3 touchPos = (Vector3)touch.position;
         Vector3 fingerPos = Camera.main.ScreenToWorldPoint(touchPos);
         Vector2 relativePos = new Vector2(fingerPos.x, fingerPos.z);
         
         TouchControlState state = (TouchControlState)fingers[touch.fingerId];
        
        if(state == TouchControlState.SWITCH_SNOWBALL) {
            snowballSelector.interceptTouchEvent(relativePos, CustomEventType.TOUCH_UP);
        } else if(state == TouchControlState.TAKE_BONUS) {
            //do nothing
        } else if(state == TouchControlState.REPAIR_BUILDING) {
            ((BuildingPopupMenu)repairedByFinger[touch.fingerId]).interceptTouchEvent(relativePos, CustomEventType.TOUCH_UP);
        } else {
            handleMovementAndFire(fingerPos, touch.fingerId);
        }
        
         // Runs after every branch above, so the next touch with this id starts clean.
         fingers[touch.fingerId] = TouchControlState.NONE;
    }

    Bonus touchedBonus(Vector2 pos) {
        foreach (var bonus in bonuses)
        {
            if(bonus.isTouched(pos)) {
                return bonus;
            }
        }
        return null;
    }

    /// <summary>
    /// currentlyRepaired only carries the found button back to checkMouseButtonDown, which copies
    /// it into repairedByFinger at once.
    /// </summary>
    bool repairBuilding(Vector2 pos) {
        foreach (var rButton in repairButtons)
        {
            if(rButton.interceptTouchEvent(pos, CustomEventType.TOUCH_DOWN)) {
                currentlyRepaired = rButton;
                return true;
            } 
        }
        return false;
    }
}
