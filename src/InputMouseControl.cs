/*
 * Turns the left mouse button into gameplay actions through one shared state field. A press picks
 * a target in priority order: the snowball selector, then a touched bonus, then a repair button,
 * and otherwise movement and fire. Drags and the release go to the handler picked at the press,
 * and the release resets the state to NONE. Screen points are converted to world space, and x and
 * z serve as the 2D position on the ground plane. The bonus and repair-button sets are the same
 * collections Game holds, so additions and removals there show up here.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputMouseControl : InputControlDelegate {
    
    Player player;
    SnowballSelector snowballSelector;
    HashSet<Bonus> bonuses;
    HashSet<BuildingPopupMenu> repairButtons;
    /// <summary>
    /// Chosen on press and read on every following drag and release.
    /// </summary>
    TouchControlState currentState;
    /// <summary>
    /// Set as a side effect of repairBuilding and used by the drag and release handlers while the
    /// state is REPAIR_BUILDING.
    /// </summary>
    BuildingPopupMenu currentlyRepaired;
    
    /// <summary>
    /// The owner must supply a player and a snowballSelector object that carries a SnowballSelector
    /// component.
    /// </summary>
    public InputMouseControl(GameInputControl owner){
        player = owner.player;
        bonuses = Game.sharedInstance().bonuses;
        snowballSelector = owner.snowballSelector.GetComponent<SnowballSelector>();
        snowballSelector.setPlayer(player);
        repairButtons = Game.sharedInstance().repairButtons;
    }
    
    /// <summary>
    /// After an abort, a held drag falls into the movement and fire branch instead of continuing a
    /// selector or repair gesture.
    /// </summary>
    public override void abort(){
        currentState = TouchControlState.NONE;
    }
    
    public override void handleInput() {
        // Down is tested first because GetMouseButton is also true on the frame of the press.
        if(Input.GetMouseButtonDown(0)) {
            checkMouseButtonDown();
        } else if(Input.GetMouseButton(0)) {
            checkMouseButtonMove();
        } else if(Input.GetMouseButtonUp(0)) {
            checkMouseButtonUp();
        }
    
    }
    
    void handleMovementAndFire(Vector3 touchPos){
        Vector3 playerPos = player.transform.position;
        
        // Only points within 0.5 of the player along z count as movement or fire, so clicks
        // elsewhere on the field do nothing here.
        if(Mathf.Abs(touchPos.z - playerPos.z) < 0.5f) {
            float xDifference = Mathf.Abs(playerPos.x - touchPos.x);
            // Holding ATTACK widens the firing tolerance from 0.1 to 0.3. Example: with the player
            // at x = 0 and the point at x = 0.2, it fires when already attacking and otherwise
            // drops to NONE without a shot.
            if( currentState == TouchControlState.ATTACK && xDifference < 0.3f) {
                player.throwSnowballInDirection(Vector3.forward);
            } else if ( xDifference < 0.1f) {
                currentState = TouchControlState.ATTACK;
                player.throwSnowballInDirection(Vector3.forward);
            } else {
                currentState = TouchControlState.NONE;
            }
            player.moveToXPosition(touchPos.x);
        }

    }
    
    void checkMouseButtonDown() {
        Vector3 touchPos = Input.mousePosition;
        Vector3 fingerPos = Camera.main.ScreenToWorldPoint(touchPos);
        Vector2 relativePos = new Vector2(fingerPos.x, fingerPos.z);
        
        Bonus bonus = null;
                
        if(snowballSelector.interceptTouchEvent(relativePos, CustomEventType.TOUCH_DOWN)) {
            currentState = TouchControlState.SWITCH_SNOWBALL;
        } else if ( (bonus = touchedBonus(relativePos)) != null) {
            currentState = TouchControlState.TAKE_BONUS;
            // The bonus is applied on press, so the release does nothing more for it.
            bonus.apply();
        } else if( repairBuilding(relativePos) ) {
            currentState = TouchControlState.REPAIR_BUILDING;
        } else {
            // Set before the call, which may change it to ATTACK or NONE.
            currentState = TouchControlState.MOVEMENT;
            handleMovementAndFire(fingerPos);
        }
    }

    void checkMouseButtonMove(){
        Vector3 touchPos = Input.mousePosition;
        Vector3 fingerPos = Camera.main.ScreenToWorldPoint(touchPos);
        Vector2 relativePos = new Vector2(fingerPos.x, fingerPos.z);

        if(currentState == TouchControlState.SWITCH_SNOWBALL) {
            snowballSelector.update(new Vector2(fingerPos.x, fingerPos.z));
        } else if(currentState == TouchControlState.REPAIR_BUILDING) {
            currentlyRepaired.update(relativePos);
        } else {
            handleMovementAndFire(fingerPos);
        }
        
    }

    void checkMouseButtonUp(){
        Vector3 touchPos = Input.mousePosition;
        Vector3 fingerPos = Camera.main.ScreenToWorldPoint(touchPos);
        Vector2 relativePos = new Vector2(fingerPos.x, fingerPos.z);
        
        // When the selector does not accept the release, the point is handled as movement and fire
        // instead.
        if(currentState == TouchControlState.SWITCH_SNOWBALL && snowballSelector.interceptTouchEvent(relativePos, CustomEventType.TOUCH_UP)) {
            currentState = TouchControlState.NONE;
        } else if(currentState == TouchControlState.REPAIR_BUILDING) {
            currentlyRepaired.interceptTouchEvent(relativePos, CustomEventType.TOUCH_UP);
        } else {
            handleMovementAndFire(fingerPos);
        }
        
        // Runs on every release, whatever branch ran above.
        currentState = TouchControlState.NONE;
    }

    /// <summary>
    /// Returns the first touched bonus in HashSet order, which is unspecified, so either of two
    /// overlapping bonuses may win.
    /// </summary>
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
    /// Stops at the first button that accepts the press, so later buttons are not asked.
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
